// Stand-in for the game's server: part of its reply book.
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>One answer: a body, or an error code and message, or a dropped connection.</summary>
	public class Reply
	{
		public byte[] Body = new byte[0];
		/// <summary>Offsets of the body's `long now` values.</summary>
		public List<int> Now = new List<int>();
		public bool IsError;
		public int ErrorCode;
		public string ErrorText = "";
		public bool Drop;

		/// <summary>The body with the server's current time (ms since 1970) in its `long now` values.</summary>
		public byte[] BodyAt(long now)
		{
			byte[] b = (byte[])Body.Clone();
			foreach (int at in Now)
				for (int i = 0; i < 8; i++) b[at + i] = (byte)(now >> (8 * (7 - i)));
			return b;
		}
	}
}
