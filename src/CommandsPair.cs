/*
 * Wraps two commands as one that runs them in order and undoes them in reverse, with a flag that
 * rejects a repeated execute or an undo before any execute.
 */
using UnityEngine;


public class CommandsPair : ICommand
{

	bool executed;

	ICommand command1;
	ICommand command2;


	public CommandsPair(ICommand command1, ICommand command2)
	{
		this.command1 = command1;
		this.command2 = command2;
	}


	public void execute()
	{
		if(executed)
			throw new UnityException("Cant execute command already executed");

		command1.execute();
		command2.execute();
		executed = true;
	}


	public void unexecute()
	{
		if(!executed)
			throw new UnityException("Cant undo command not executed yet");

		// Undo runs in reverse so command2's changes are removed before command1's.
		command2.unexecute();
		command1.unexecute();
		executed = false;
	}
		
}
