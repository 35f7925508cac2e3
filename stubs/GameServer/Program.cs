// The game server's plain stand-in (the real server is not rebuilt): a local HTTP server on 127.0.0.1 that answers
// the client's "*.do" calls from a small in-memory state per account and the master data in data/*.json.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port;
			if (args.Length < 1 || !int.TryParse(args[0], out port)) {
				Console.Error.WriteLine("usage: GameServer <port>");
				return 1;
			}
			GameServerHost host = GameServerHost.Start(port);
			Console.WriteLine("GameServer listening on " + host.BaseUrl);
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			quit.WaitOne();
			host.Stop();
			return 0;
		}
	}
}
