// Stand-in for the game's server: the console entry. Port from the first argument, else GAME_SERVER_PORT, else 8080.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 8080;
			string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			if (!string.IsNullOrEmpty(setting) && !int.TryParse(setting, out port))
			{
				Console.Error.WriteLine("usage: GameServer [PORT]  (or GAME_SERVER_PORT)");
				return 2;
			}
			using (Server server = Server.Start(port))
			{
				Console.WriteLine("Game server stand-in listening on " + server.BaseUrl + "/ (Ctrl+C to stop)");
				ManualResetEvent stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
				stop.WaitOne();
			}
			return 0;
		}
	}
}
