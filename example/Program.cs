using System;
using System.IO;
using UnityEngine;

namespace Example
{
	// The host: starts the game, then runs one console command per line of standard input.
	public static class Program
	{
		public static void Main(string[] args)
		{
			string dataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "runner-example");
			GameConsole.Start(dataPath);
			string line;
			while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
			{
				string output = GameConsole.Run(line);
				if (output.Length > 0) Console.WriteLine(output);
			}
		}
	}
}
