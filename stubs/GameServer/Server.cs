// Stand-in for the game's server: answers each request from its reply book; keeps no game rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	/// <summary>
	/// Loopback TCP server for the game protocol and HTTP listener for GET /certify. A frame is an
	/// int byte length, an unsigned short port, then the rest. Request (port 0): int id, int port,
	/// body. Reply (port 0): int id, int status (0 ok, else the error code), body or UTF message.
	/// Any other port is a push (server to client) or a raw frame (client to server). All numbers
	/// are big-endian. A `drop` reply closes the client's connection instead of answering.
	/// </summary>
	public class Server : IDisposable
	{
		public const int ACCESS_PORT = 0;
		public const int NO_REPLY = 404;

		public readonly Book Book;
		public int TcpPort;
		public int HttpPort;
		/// <summary>Called on a network thread for each request as it arrives.</summary>
		public Action<Request> Received;

		private TcpListener tcp;
		private TcpListener http;
		private readonly List<Request> requests = new List<Request>();
		private readonly List<string> certifies = new List<string>();
		private readonly List<Client> clients = new List<Client>();
		private readonly Dictionary<string, int> served = new Dictionary<string, int>();
		private volatile bool stopped;

		/// <summary>bookPathOrText: the path of a book file, or the book's text itself.</summary>
		public Server(string bookPathOrText)
		{
			Book = Book.Parse(File.Exists(bookPathOrText) ? File.ReadAllText(bookPathOrText, Encoding.UTF8) : bookPathOrText);
		}

		/// <summary>Listens on 127.0.0.1; port 0 takes a free port (see TcpPort, HttpPort).</summary>
		public Server Start(int tcpPort, int httpPort)
		{
			tcp = new TcpListener(IPAddress.Loopback, tcpPort);
			tcp.Start();
			TcpPort = ((IPEndPoint)tcp.LocalEndpoint).Port;
			http = new TcpListener(IPAddress.Loopback, httpPort);
			http.Start();
			HttpPort = ((IPEndPoint)http.LocalEndpoint).Port;
			thread("accept tcp", () => accept(tcp, serveClient));
			thread("accept http", () => accept(http, serveHttp));
			return this;
		}

		/// <summary>A copy of the requests received so far, in order.</summary>
		public List<Request> Requests
		{
			get { lock (requests) return new List<Request>(requests); }
		}

		/// <summary>The request targets of the /certify calls received so far.</summary>
		public List<string> Certifies
		{
			get { lock (certifies) return new List<string>(certifies); }
		}

		public int Clients
		{
			get { lock (clients) return clients.Count; }
		}

		/// <summary>Sends a push to every connected client.</summary>
		public void Push(int port, byte[] body)
		{
			foreach (Client c in clientsCopy()) c.Send(port, body);
		}

		/// <summary>Sends the book's pushes on port to every connected client.</summary>
		public void Push(int port)
		{
			foreach (BookPush p in Book.Pushes) if (p.Port == port) Push(p.Port, p.Body);
		}

		public void Stop()
		{
			stopped = true;
			try { tcp?.Stop(); } catch (Exception) { }
			try { http?.Stop(); } catch (Exception) { }
			foreach (Client c in clientsCopy()) c.Close();
		}

		public void Dispose()
		{
			Stop();
		}

		/// <summary>The book's next reply for port and sub, or null when the book has none.</summary>
		public Reply Answer(int port, int sub)
		{
			lock (served)
			{
				List<Reply> list;
				string key = Book.Key(port, sub.ToString());
				if (sub < 0 || !Book.Replies.TryGetValue(key, out list))
				{
					key = Book.Key(port, "*");
					if (!Book.Replies.TryGetValue(key, out list)) return null;
				}
				int n;
				served.TryGetValue(key, out n);
				served[key] = n + 1;
				return list[Math.Min(n, list.Count - 1)];
			}
		}

		private List<Client> clientsCopy()
		{
			lock (clients) return new List<Client>(clients);
		}

		private static void thread(string name, ThreadStart run)
		{
			Thread t = new Thread(run);
			t.IsBackground = true;
			t.Name = "GameServer " + name;
			t.Start();
		}

		private void accept(TcpListener listener, Action<TcpClient> serve)
		{
			try
			{
				while (!stopped)
				{
					TcpClient client = listener.AcceptTcpClient();
					thread("client", () => serve(client));
				}
			}
			catch (Exception e)
			{
				if (!stopped) Console.Error.WriteLine("GameServer: accept failed: " + e.Message);
			}
		}

		private void serveClient(TcpClient tcpClient)
		{
			Client client = new Client(tcpClient);
			lock (clients) clients.Add(client);
			try
			{
				while (!stopped)
				{
					byte[] frame = client.Read();
					if (frame == null) break;
					handle(client, frame);
				}
			}
			catch (Exception e)
			{
				if (!stopped) Console.Error.WriteLine("GameServer: client dropped: " + e.Message);
			}
			finally
			{
				lock (clients) clients.Remove(client);
				client.Close();
			}
		}

		private void handle(Client client, byte[] frame)
		{
			int at = 0;
			int framePort = (int)read(frame, ref at, 2);
			Request request = new Request();
			if (framePort == ACCESS_PORT)
			{
				request.Id = (int)read(frame, ref at, 4);
				request.Port = (int)read(frame, ref at, 4);
			}
			else
			{
				request.Port = framePort;
				request.Raw = true;
			}
			request.Body = new byte[frame.Length - at];
			Array.Copy(frame, at, request.Body, 0, request.Body.Length);
			request.Sub = request.Body.Length > 0 ? request.Body[0] : -1;
			lock (requests) requests.Add(request);
			Received?.Invoke(request);
			if (!request.Raw)
			{
				Reply reply = Answer(request.Port, request.Sub);
				if (reply == null)
				{
					client.SendReply(request.Id, NO_REPLY, utf("no reply for " + request.Port + "/" + (request.Sub < 0 ? "*" : request.Sub.ToString())));
				}
				else if (reply.Drop)
				{
					client.Close();
					return;
				}
				else if (reply.IsError)
				{
					client.SendReply(request.Id, reply.ErrorCode, utf(reply.ErrorText));
				}
				else
				{
					client.SendReply(request.Id, 0, reply.BodyAt(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()));
				}
			}
			foreach (BookPush p in Book.Pushes)
			{
				if (p.AfterPort == request.Port && (p.AfterSub == "*" || p.AfterSub == request.Sub.ToString())) client.Send(p.Port, p.Body);
			}
		}

		private static long read(byte[] b, ref int at, int size)
		{
			if (at + size > b.Length) throw new IOException("frame too short");
			long v = 0;
			for (int i = 0; i < size; i++) v = (v << 8) | b[at++];
			return v;
		}

		private static byte[] utf(string s)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			byte[] o = new byte[bytes.Length + 2];
			o[0] = (byte)(bytes.Length >> 8);
			o[1] = (byte)bytes.Length;
			Array.Copy(bytes, 0, o, 2, bytes.Length);
			return o;
		}

		private void serveHttp(TcpClient tcpClient)
		{
			try
			{
				using (tcpClient)
				{
					NetworkStream stream = tcpClient.GetStream();
					stream.ReadTimeout = 10000;
					StringBuilder head = new StringBuilder();
					int b;
					while ((b = stream.ReadByte()) >= 0 && head.Length < 16384)
					{
						head.Append((char)b);
						if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n") break;
					}
					string[] first = head.ToString().Split('\r')[0].Split(' ');
					string target = first.Length > 1 ? first[1] : "";
					int q = target.IndexOf('?');
					string path = q < 0 ? target : target.Substring(0, q);
					int status = 404;
					string body = "not found";
					if (first[0] == "GET" && path == "/certify")
					{
						lock (certifies) certifies.Add(target);
						status = 200;
						body = Book.Certify.Replace("{id}", query(q < 0 ? "" : target.Substring(q + 1), "id"));
					}
					byte[] content = Encoding.UTF8.GetBytes(body);
					byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found")
						+ "\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(header, 0, header.Length);
					stream.Write(content, 0, content.Length);
				}
			}
			catch (Exception e)
			{
				if (!stopped) Console.Error.WriteLine("GameServer: http failed: " + e.Message);
			}
		}

		private static string query(string query, string name)
		{
			foreach (string pair in query.Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && pair.Substring(0, eq) == name) return Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
			}
			return "";
		}
	}
}
