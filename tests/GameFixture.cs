using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	// Starts the example's game on a fresh data folder, as the host does, and plays console commands.
	public abstract class GameTest : IDisposable
	{
		protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "runner-tests", Guid.NewGuid().ToString("N"));

		protected GameTest() { Start(); }

		protected void Start() { GameConsole.Start(dataPath); }

		protected string Run(params string[] commands)
		{
			string output = "";
			foreach (string c in commands) output = GameConsole.Run(c);
			return output;
		}

		public void Dispose()
		{
			Host.Reset();
			if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
		}
	}
}
