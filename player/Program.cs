using System;

namespace PlayerApp
{
	/// <summary>
	/// The start: boots scene 0, then runs the commands read from standard input, one a line.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Runner runner = new Runner(Console.Out);
			runner.Start();
			string line;
			while (!runner.quit && (line = Console.In.ReadLine()) != null)
			{
				runner.Execute(line);
			}
			runner.Quit();
			return 0;
		}
	}
}
