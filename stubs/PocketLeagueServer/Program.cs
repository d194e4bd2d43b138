// Starts the Pocket League server stand-in (see Server.cs) on 127.0.0.1, port from the first
// argument (default 5080), until Ctrl+C or the process is stopped.
using System;
using System.Threading;

namespace PocketLeagueServer {
	public static class Program {
		public const int DefaultPort = 5080;

		public static int Main(string[] args) {
			int port = DefaultPort;
			if (args.Length > 0 && !int.TryParse(args[0], out port)) {
				Console.Error.WriteLine("usage: PocketLeagueServer [port]");
				return 2;
			}
			Server server = new Server();
			server.Start(port);
			Console.WriteLine("PocketLeagueServer listening on " + server.BaseUrl + " (ad source " + server.AdSourceUrl + ")");
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
			stop.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
