// Stand-in for the game's server: part of its reply book.
namespace GameServer
{
	/// <summary>One answer: a body, or an error code and message.</summary>
	public class Reply
	{
		public byte[] Body = new byte[0];
		public bool IsError;
		public int ErrorCode;
		public string ErrorText = "";
	}
}
