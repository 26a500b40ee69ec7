// Does the engine's part of starting the game: reads the player's commands, one a line, until the
// input ends.
using System;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			if (args.Length > 0)
				UnityEngine.Random.InitState(int.Parse(args[0]));
			Host.Start();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0)
					continue;
				string answer = Host.Command(line);
				if (answer.Length > 0)
					Console.WriteLine(answer);
			}
		}
	}
}
