using System;
using System.IO;
using PlayerApp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Starts the game through the player's own runner with its PlayerPrefs in a fresh folder, feeds
	/// it commands and keeps what it printed.
	/// </summary>
	public class Run : IDisposable
	{
		public readonly string folder;
		public readonly StringWriter log = new StringWriter();
		public Runner runner;
		private readonly TextWriter console = Console.Out;

		public Run() : this(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")))
		{
		}

		public Run(string folder)
		{
			this.folder = folder;
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(folder, "playerprefs.txt"));
			Console.SetOut(log);
			runner = new Runner(log);
			runner.Start();
		}

		public string Do(params string[] commands)
		{
			int start = log.GetStringBuilder().Length;
			foreach (string c in commands)
			{
				runner.Execute(c);
			}
			return log.ToString().Substring(start);
		}

		public string Screen()
		{
			return runner.Screen();
		}

		/// <summary>
		/// Quits as the end of input does, so PlayerPrefs are written.
		/// </summary>
		public void Quit()
		{
			runner.Quit();
		}

		public void Dispose()
		{
			Console.SetOut(console);
		}
	}
}
