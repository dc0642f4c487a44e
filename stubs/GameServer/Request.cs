// Stand-in for the game's server: one request it received.
namespace GameServer
{
	/// <summary>
	/// Port, first body byte (-1 for an empty body) and body. Raw is a frame the client sent with
	/// Connect.send (no request id, no reply), as TokenKeepServices and EchoPort do.
	/// </summary>
	public class Request
	{
		public int Port;
		public int Sub;
		public byte[] Body;
		public bool Raw;
		public int Id;

		public override string ToString()
		{
			return (Raw ? "raw " : "") + Port + "/" + (Sub < 0 ? "-" : Sub.ToString()) + " (" + Body.Length + " bytes)";
		}
	}
}
