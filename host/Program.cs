using System;
using System.IO;

namespace Evolution.Host
{
	/// <summary>
	/// Starts the game as a device would and feeds it the player's typed commands, one a line, from a script or the
	/// standard input: dotnet run --project host -- [--data DIR] [SCRIPT]
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = null, script = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
				else script = args[i];
			}
			var game = new GameHost(data, Console.Out);
			game.Start();
			using (TextReader input = script == null ? Console.In : File.OpenText(script))
			{
				string line;
				while ((line = input.ReadLine()) != null)
				{
					if (!game.Execute(line)) break;
				}
			}
			game.Quit();
			return 0;
		}
	}
}
