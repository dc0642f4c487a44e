// Stand-in for the game's server: part of its reply book.
namespace GameServer
{
	/// <summary>A push on Port, sent after the reply to AfterPort/AfterSub ("*" = any).</summary>
	public class BookPush
	{
		public int Port;
		public int AfterPort;
		public string AfterSub;
		public byte[] Body = new byte[0];
	}
}
