/*
 * Declares a command whose action can be run and undone.
 */
using UnityEngine;

public interface ICommand
{
    void execute();
    void unexecute();
}
