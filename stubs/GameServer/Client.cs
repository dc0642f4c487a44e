// Stand-in for the game's server: one connected game client.
using System;
using System.IO;
using System.Net.Sockets;

namespace GameServer
{
	/// <summary>Reads and writes length-prefixed frames on one client connection.</summary>
	public class Client
	{
		private readonly TcpClient tcp;
		private readonly NetworkStream stream;
		private readonly object sendLock = new object();

		public Client(TcpClient tcp)
		{
			this.tcp = tcp;
			tcp.NoDelay = true;
			stream = tcp.GetStream();
		}

		/// <summary>The next frame, or null when the client closed.</summary>
		public byte[] Read()
		{
			byte[] head = new byte[4];
			if (!fill(head, true)) return null;
			int len = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
			if (len < 2 || len > 16 * 1024 * 1024) throw new IOException("bad frame length " + len);
			byte[] frame = new byte[len];
			fill(frame, false);
			return frame;
		}

		private bool fill(byte[] b, bool mayEnd)
		{
			int read = 0;
			while (read < b.Length)
			{
				int n = stream.Read(b, read, b.Length - read);
				if (n <= 0)
				{
					if (mayEnd && read == 0) return false;
					throw new IOException("connection closed inside a frame");
				}
				read += n;
			}
			return true;
		}

		public void SendReply(int id, int status, byte[] body)
		{
			byte[] rest = new byte[8 + body.Length];
			put(rest, 0, id, 4);
			put(rest, 4, status, 4);
			Array.Copy(body, 0, rest, 8, body.Length);
			Send(Server.ACCESS_PORT, rest);
		}

		public void Send(int port, byte[] body)
		{
			byte[] frame = new byte[6 + body.Length];
			put(frame, 0, 2 + body.Length, 4);
			put(frame, 4, port, 2);
			Array.Copy(body, 0, frame, 6, body.Length);
			lock (sendLock)
			{
				try
				{
					stream.Write(frame, 0, frame.Length);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("GameServer: send failed: " + e.Message);
				}
			}
		}

		private static void put(byte[] b, int at, long v, int size)
		{
			for (int i = 0; i < size; i++) b[at + i] = (byte)(v >> (8 * (size - 1 - i)));
		}

		public void Close()
		{
			try { tcp.Close(); } catch (Exception) { }
		}
	}
}
