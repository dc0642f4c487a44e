/*
 * Sends requests through DataAccessHandler to the in-process server on port 1099 and checks how
 * the book's replies come back to a listener, then pushes a gold refresh on the player port. Each
 * test reaches the city before any request or push.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>Requests through the game's own DataAccessHandler to the server stand-in, and pushes to their handlers.</summary>
public class NetTests
{
	class Listener : ActionListener
	{
		public readonly List<ActionEvent> events = new List<ActionEvent>();
		public void action(ActionEvent e) { events.Add(e); }
	}

	/// <summary>
	/// Writes the sub-command byte that picks the book's reply (7 answers int 42 and "answer", 8
	/// answers error 17) and returns only the first event the listener gets.
	/// </summary>
	static ActionEvent ask(TestGame game, int sub)
	{
		Listener listener = new Listener();
		ByteBuffer body = new ByteBuffer();
		body.writeByte(sub);
		body.writeUTF("asked");
		DataAccessHandler.instance.access(TcpManager.connect, 1099, body, new ActionEvent(listener, "ask"));
		// Replies come in real time, so frames run until the callback lands.
		game.runUntil(() => listener.events.Count > 0);
		return listener.events[0];
	}

	[Fact]
	public void aReplyAndAnErrorReplyReachTheListener()
	{
		using (TestGame game = new TestGame("reply 1099 7\nint 42\nutf answer\nreply 1099 8\nerror 17 no such thing")) {
			game.toCity();
			ActionEvent ok = ask(game, 7);
			Assert.True(ok.isOK());
			ByteBuffer reply = (ByteBuffer)ok.parameter;
			Assert.Equal(42, reply.readInt());
			Assert.Equal("answer", reply.readUTF());
			ActionEvent error = ask(game, 8);
			Assert.False(error.isOK());
			DataAccessException exception = (DataAccessException)error.parameter;
			Assert.Equal(17, exception.getType());
			Assert.Equal("no such thing", exception.Message);
			// FindLast gives the later request, whose sub-command byte is 8.
			ByteBuffer sent = new ByteBuffer(game.server.Requests.FindLast(r => r.Port == 1099).Body);
			Assert.Equal(8, sent.readByte());
			Assert.Equal("asked", sent.readUTF());
		}
	}

	[Fact]
	public void aPushReachesItsHandler()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			// PlayerPort REFRESH_GOLD (2): int gold, int system gold; the player's gold is both together.
			game.server.Push(TcpManager.PLAYER_PORT, GameServer.Book.Encode("byte 2\nint 777\nint 5"));
			game.runUntil(() => Player.self.getGold() == 777 + 5);
		}
	}
}
