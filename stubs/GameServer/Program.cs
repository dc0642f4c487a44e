// Stand-in for the game's server: the command that runs it.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		/// <summary>GameServer [book] [tcpPort httpPort]: defaults default.book beside the program, 8010, 8011 (SceneLoginPortDef).</summary>
		public static int Main(string[] args)
		{
			string book = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "default.book");
			if (!File.Exists(book))
			{
				Console.Error.WriteLine("GameServer: no book " + book);
				return 1;
			}
			int tcpPort = args.Length > 2 ? int.Parse(args[1]) : 8010;
			int httpPort = args.Length > 2 ? int.Parse(args[2]) : 8011;
			Server server = new Server(book);
			server.Received = r => Console.WriteLine("GameServer: request " + r);
			server.Start(tcpPort, httpPort);
			Console.WriteLine("GameServer: book " + book + ", tcp 127.0.0.1:" + server.TcpPort + ", http 127.0.0.1:" + server.HttpPort);
			using (ManualResetEvent quit = new ManualResetEvent(false))
			{
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
				quit.WaitOne();
			}
			server.Stop();
			return 0;
		}
	}
}
