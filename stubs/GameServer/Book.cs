// Stand-in for the game's server: the reply book it answers from.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace GameServer
{
	/// <summary>
	/// The parsed reply book (format: see DESIGN.md and Server): replies keyed by port and first body
	/// byte, pushes, and the certify text.
	/// </summary>
	public class Book
	{
		public string Certify = "ok:{id}:{id}";
		public readonly Dictionary<string, List<Reply>> Replies = new Dictionary<string, List<Reply>>();
		public readonly List<BookPush> Pushes = new List<BookPush>();

		public static string Key(int port, string sub)
		{
			return port + "/" + sub;
		}

		public static Book Parse(string text)
		{
			Book book = new Book();
			Body body = null;
			Reply reply = null;
			BookPush push = null;
			string[] lines = text.Replace("\r\n", "\n").Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].TrimEnd('\r').TrimStart();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				int space = line.IndexOf(' ');
				string word = space < 0 ? line : line.Substring(0, space);
				string rest = space < 0 ? "" : line.Substring(space + 1);
				string[] args = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				try
				{
					switch (word)
					{
						case "certify":
							book.Certify = rest;
							break;
						case "reply":
							close(body, reply, push, i);
							reply = new Reply();
							push = null;
							body = new Body();
							string key = Key(parseInt(args[0]), sub(args[1]));
							if (!book.Replies.ContainsKey(key)) book.Replies[key] = new List<Reply>();
							book.Replies[key].Add(reply);
							break;
						case "push":
							close(body, reply, push, i);
							if (args.Length != 4 || args[1] != "after") throw new FormatException("push PORT after REQPORT SUB");
							push = new BookPush { Port = parseInt(args[0]), AfterPort = parseInt(args[2]), AfterSub = sub(args[3]) };
							reply = null;
							body = new Body();
							book.Pushes.Add(push);
							break;
						case "drop":
							if (reply == null || body.Length > 0) throw new FormatException("drop must be the only line of a reply");
							reply.Drop = true;
							break;
						case "error":
							if (reply == null || body.Length > 0) throw new FormatException("error must be the only line of a reply");
							reply.IsError = true;
							int cut = rest.IndexOf(' ');
							reply.ErrorCode = parseInt(cut < 0 ? rest : rest.Substring(0, cut));
							reply.ErrorText = cut < 0 ? "" : rest.Substring(cut + 1);
							break;
						default:
							if (body == null) throw new FormatException("value outside a reply or push");
							if (reply != null && (reply.IsError || reply.Drop)) throw new FormatException("error or drop must be the only line of a reply");
							body.Add(word, rest, args);
							break;
					}
				}
				catch (Exception e) when (!(e is BookException))
				{
					throw new BookException("book line " + (i + 1) + ": " + e.Message + " [" + line + "]");
				}
			}
			close(body, reply, push, lines.Length);
			return book;
		}

		/// <summary>
		/// Encodes value lines (byte/short/int/long/bool/utf/zip/end) into a body.
		/// </summary>
		public static byte[] Encode(string valueLines)
		{
			Book book = Parse("push 0 after 0 *\n" + valueLines);
			return book.Pushes[0].Body;
		}

		private static void close(Body body, Reply reply, BookPush push, int line)
		{
			if (body == null) return;
			if (body.Zipping) throw new BookException("book line " + line + ": zip without end");
			if (reply != null && !reply.IsError) { reply.Body = body.ToArray(); reply.Now = body.Now; }
			if (push != null && body.Now.Count > 0) throw new BookException("book line " + line + ": long now in a push");
			if (push != null) push.Body = body.ToArray();
		}

		private static string sub(string s)
		{
			return s == "*" ? "*" : parseInt(s).ToString(CultureInfo.InvariantCulture);
		}

		internal static int parseInt(string s)
		{
			return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		/// <summary>Big-endian writer of one body, with zlib blocks.</summary>
		private class Body
		{
			private MemoryStream outer = new MemoryStream();
			private MemoryStream zip;
			/// <summary>Where the `long now` values stand, filled when the reply is sent.</summary>
			public readonly List<int> Now = new List<int>();
			public bool Zipping { get { return zip != null; } }
			public long Length { get { return outer.Length + (zip == null ? 0 : zip.Length); } }

			public byte[] ToArray()
			{
				return outer.ToArray();
			}

			public void Add(string word, string rest, string[] args)
			{
				MemoryStream o = zip ?? outer;
				switch (word)
				{
					case "byte": write(o, parse(args, -128, 255), 1); break;
					case "short": write(o, parse(args, -32768, 65535), 2); break;
					case "int": write(o, parse(args, int.MinValue, uint.MaxValue), 4); break;
					case "long":
						if (one(args) == "now")
						{
							if (zip != null) throw new FormatException("long now inside zip");
							Now.Add((int)o.Length);
							write(o, 0, 8);
						}
						else write(o, long.Parse(one(args), NumberStyles.Integer, CultureInfo.InvariantCulture), 8);
						break;
					case "bool":
						if (one(args) != "true" && one(args) != "false") throw new FormatException("bool true|false");
						write(o, one(args) == "true" ? 1 : 0, 1);
						break;
					case "utf":
						byte[] bytes = Encoding.UTF8.GetBytes(rest);
						if (bytes.Length > 0xFFFF) throw new FormatException("utf longer than 65535 bytes");
						write(o, bytes.Length, 2);
						o.Write(bytes, 0, bytes.Length);
						break;
					case "zip":
						if (zip != null) throw new FormatException("zip inside zip");
						zip = new MemoryStream();
						break;
					case "end":
						if (zip == null) throw new FormatException("end without zip");
						MemoryStream packed = new MemoryStream();
						using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
						{
							z.Write(zip.ToArray(), 0, (int)zip.Length);
						}
						zip = null;
						outer.Write(packed.ToArray(), 0, (int)packed.Length);
						break;
					default: throw new FormatException("unknown item " + word);
				}
			}

			private static string one(string[] args)
			{
				if (args.Length != 1) throw new FormatException("one value expected");
				return args[0];
			}

			private static long parse(string[] args, long min, long max)
			{
				long v = long.Parse(one(args), NumberStyles.Integer, CultureInfo.InvariantCulture);
				if (v < min || v > max) throw new FormatException("value out of range " + v);
				return v;
			}

			private static void write(MemoryStream o, long v, int size)
			{
				for (int i = size - 1; i >= 0; i--) o.WriteByte((byte)(v >> (8 * i)));
			}
		}
	}
}
