// Union jobs: joined through the game's own windows against the stand-in server.
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game's union, castle-war and merit features end to end through its own windows. Each
/// test builds a book of replies for the in-process game server: usually playerLoad's player with a
/// built union hall, a union written by union() and wrapped by inUnion, and the replies its actions
/// need. It then starts the game through TestGame, walks to the city and presses buttons as a
/// player would. Checks read three things: the requests the server recorded (counted by port and
/// sub, bodies decoded with read), the labels and tips the windows show, and the player's model
/// through Player.self. TestGame.answer overwrites the reply list for a key, so a test can change
/// what the next request returns before acting. Every test ends with clean(), which fails on any
/// Error line in the engine log.
/// </summary>
public class UnionTests
{
	/// <summary>
	/// The pid that union() lists for the logged-in player "Tester" and makes chairman by default.
	/// Tests that pass another chairman make the player a plain member, or a vice-chairman when ME
	/// is also in vices.
	/// </summary>
	const long ME = 10001;

	/// <summary>A union in Union.bytesRead order; members and applicants are "pid:name" lists.</summary>
	static string union(long id = 77, string name = "Lions", int level = 3, long chairman = ME, long[] vices = null,
		string members = "10001:Tester 20002:Bob", string applicants = "", string declaration = "Hello", int memberMax = 30, int money = 1000, string effects = "byte 0\n", string troops = "byte 0\n", string tasks = "byte 0\n", string records = "byte 0\n")
	{
		// A default parameter cannot be an array, so null stands for "no vices". It becomes an
		// empty array, which writes a count byte of 0 and no rows.
		vices = vices ?? new long[0];
		// RemoveEmptyEntries matters for the empty default: "".Split(' ') alone yields one empty
		// entry, which would write a member row with no pid. With the option it yields none, so
		// the count short is 0.
		string[] mem = members.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string[] app = applicants.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		StringBuilder b = new StringBuilder();
		// Each line is one typed value in the order the game reads a union. The member count
		// appears here beside memberMax, and again before the rows. Both come from mem.Length, so
		// they always agree; the defaults give the "2/30" the hall test expects.
		b.Append($"long {id}\nutf {name}\nbyte {level}\nint 1\nutf Tester\nshort {mem.Length}\nshort {memberMax}\nutf {declaration}\n");
		// Chairman pid, then a byte-counted list of vice-chairman pids.
		// viceChairmanLimitAndDismissal fills it with two pids to reach the limit.
		b.Append($"long {chairman}\nbyte {vices.Length}\n");
		foreach (long v in vices) b.Append($"long {v}\n");
		// Nine fixed ints, of which only the fifth, money, varies. contributeMoney reads it back
		// as "6,000", and researchAUnionScienceChecks cuts it to 100 so a research cannot be paid.
		b.Append($"int 100\nint 500\nint 5\nint 3600\nint {money}\nint 1000\nint 1000\nint 1000\nint 1000\n");
		b.Append($"short {mem.Length}\n");
		// Each member row is pid and name, then fixed values. The last int, 1765000000, is the
		// tests' fixed moment in seconds: the book's time sync answers 1765000000000 milliseconds.
		foreach (string m in mem) { string[] p = m.Split(':'); b.Append($"long {p[0]}\nutf {p[1]}\nbyte 10\nint 1200\nint 1765000000\n"); }
		b.Append($"short {app.Length}\n");
		// Applicant rows use the same shape as member rows, with their own fixed values.
		// acceptAndKickMembers adds one applicant, "30003:Cat".
		foreach (string m in app) { string[] p = m.Split(':'); b.Append($"long {p[0]}\nutf {p[1]}\nbyte 5\nint 300\nint 1765000000\n"); }
		// records, effects, queue (buySize, buyWaitSize, running tasks, waiting tasks), castles, long trials, troops
		b.Append(records + effects + "byte 1\nbyte 0\n" + tasks + "byte 0\nshort 0\nshort 0\n" + troops);
		return b.ToString();
	}

	/// <summary>
	/// The union reply the game reads when it asks port 1016, sub 2: true, then the union.
	/// Answering it again mid-test changes the union the next reload sees. editTheDeclaration does
	/// this with a new declaration, and leaveTheUnion with "bool false" to report no union.
	/// </summary>
	static string inUnion(string u = null) { return "reply 1016 2\nbool true\n" + (u ?? union()); }

	/// <summary>No exception was logged by the game's code.</summary>
	static void clean() { Assert.Equal("", string.Join("\n", Engine.log.FindAll(l => l.StartsWith("Error")))); }

	/// <summary>
	/// The tests compare shown text with the translated key rather than with literal wording, so a
	/// change to the language text does not break them.
	/// </summary>
	static string tr(string key) { return Translator.trans(key); }

	/// <summary>
	/// Null while no tips window is open. The wait helpers poll this every frame through runUntil.
	/// </summary>
	static string tip() { Tips t = TestGame.window<Tips>("WindowTips"); return t == null ? null : t.msgLabel.text; }

	/// <summary>
	/// Fails with TimeoutException and the filtered log when the tip never matches within
	/// runUntil's default 30 seconds.
	/// </summary>
	static void waitTip(TestGame game, string key) { game.runUntil(() => tip() == tr(key)); }

	/// <summary>
	/// Counts over the whole test, not since the last step. Tests either compare with a count taken
	/// before an action, as openUnion does, or assert 0 to prove a check stopped the request.
	/// </summary>
	static int count(TestGame game, int port, int sub) { return game.server.Requests.Count(r => r.Port == port && r.Sub == sub); }

	static string alertText() { Alert a = TestGame.window<Alert>("Alert"); return a == null ? null : a.message.text; }

	static void waitAlert(TestGame game, string key) { game.runUntil(() => alertText() == tr(key)); }

	/// <summary>
	/// Waits first, because the alert appears only after a reply or a frame. Pressing OK on an
	/// alert that is not open would throw on a null window.
	/// </summary>
	static void alertOk(TestGame game, string key)
	{
		waitAlert(game, key);
		Alert a = TestGame.window<Alert>("Alert");
		// Presses OK by calling the alert's change with itself as source, the same path its OK
		// button takes.
		a.change(a, (int)ButtonCommand.CMD_ALERT_OK);
		// Runs 0.02 s frames until the float sum reaches 0.1, five or six frames depending on
		// rounding. This lets the confirm's request and window changes happen before the test's
		// next step.
		game.run(0.1f);
	}

	/// <summary>
	/// Enumerable.Last throws when no request matches. Tests therefore wait for the reply's tip or
	/// a count before decoding a request body.
	/// </summary>
	static GameServer.Request last(TestGame game, int port, int sub) { return game.server.Requests.Last(r => r.Port == port && r.Sub == sub); }

	/// <summary>The request body as the server reads it: the sub byte, then the values.</summary>
	static ByteBuffer read(GameServer.Request r) { ByteBuffer b = new ByteBuffer(r.Body); b.readUnsignedByte(); return b; }

	/// <summary>The window's tab button of this name: change(source, 14) tells tabs apart by the object's name.</summary>
	static NGUI_buttonBase tab(Component window, string name) { return window.GetComponentsInChildren<NGUI_buttonBase>(true).Single(b => b.name == name); }

	/// <summary>
	/// Reuses Book's text encoder by parsing a one-push book and keeping only the body. The port is
	/// given again to server.Push by the caller.
	/// </summary>
	static byte[] pushBody(string text) { return GameServer.Book.Parse("push 2003 after 0 0\n" + text).Pushes[0].Body; }

	/// <summary>
	/// The exact default text of function slot 7. playerLoad always swaps its final level byte 0
	/// for 1, so the hall is built and tapHall can find a view with sid 13.
	/// </summary>
	const string HALL = "# slot 7: Union Hall (sid 13, level 0)\nbool true\nshort 13\nbyte 0\n";

	/// <summary>The default player load (212) with its union hall (function slot 7) built and the given passages (find, replace, …) replaced.</summary>
	static string playerLoad(params string[] edits)
	{
		// Turns CRLF into LF so the "\n"-based passages below match however the book file's line
		// ends were written.
		string book = TestGame.DefaultBook.Replace("\r\n", "\n");
		int start = book.IndexOf("reply 212 *");
		// Searching from start + 1 skips the block's own "reply 212" header and ends at the next
		// reply. This differs from TestGame.load, which stops at a comment marker.
		int end = book.IndexOf("\nreply ", start + 1);
		// The + 1 keeps the newline before the next "reply", so the block ends on a complete line.
		string load = book.Substring(start, end - start + 1);
		// The hall edit is appended after the caller's pairs, so caller edits apply first. A
		// caller edit that rewrites the hall text would make the hall Assert.Contains fail.
		edits = edits.Concat(new[] { HALL, "bool true\nshort 13\nbyte 1\n" }).ToArray();
		for (int i = 0; i < edits.Length; i += 2) {
			// Fails loudly when the default book no longer holds a passage, instead of silently
			// leaving the player unchanged.
			Assert.Contains(edits[i], load);
			// string.Replace swaps every occurrence, unlike TestGame.load, which swaps only the
			// first. Passages are chosen to be unique in the block.
			load = load.Replace(edits[i], edits[i + 1]);
		}
		// The extra newline keeps the caller's next appended "reply" on its own line.
		return load + "\n";
	}

	/// <summary>The default player load (212) with sid soldiers in the first of its 16 empty slots.</summary>
	static string playerWithSoldiers(int sid, int nums)
	{
		// The passage includes the slot list's comment line, which appears once. Replacing it
		// drops that comment and turns only the first "byte 0" after it into a filled slot,
		// leaving the other 15 empty.
		string empty = "# 16 empty slots (ManorBases.SOLDIER_LENGTH in config/main.xml)\nbyte 0\n";
		// A filled slot: presence byte 1, soldier sid, count, then a trailing byte 0.
		// donateSoldiersToTheUnion starts with 500 of sid 1 this way.
		return playerLoad(empty, "byte 1\nshort " + sid + "\nint " + nums + "\nbyte 0\n");
	}

	/// <summary>Taps the city's union hall (BuildView.OnClick): WindowUnion for a member, WindowUnion_Apply otherwise.</summary>
	static void tapHall()
	{
		// Finds the building view whose model has sid 13 and sends OnClick the way a tap does.
		// Views without a model are skipped. Single throws when the hall is absent, so tests that
		// tap the hall must build it through playerLoad.
		WindowManager.getWindow("WindowBuilding").GetComponentsInChildren<BuildView>(true).Single(v => v.mode != null && v.mode.getSid() == 13).SendMessage("OnClick");
	}

	static WindowUnion_Apply openApply()
	{
		tapHall();
		// The window is looked up right after the tap: it opens within the click. Its union list
		// arrives later, so callers wait for rows.
		return TestGame.window<WindowUnion_Apply>("WindowUnion_Apply");
	}

	static WindowUnion openUnion(TestGame game)
	{
		// Waits for the union read after login. Until then the hall tap would open the apply
		// window instead of WindowUnion.
		game.runUntil(() => Player.self.getManorBases().getUnion() != null);
		// The count before the tap lets the wait below tell the hall's own reload from the one
		// made at login.
		int before = count(game, 1016, 2);
		tapHall();
		WindowUnion w = TestGame.window<WindowUnion>("WindowUnion");
		// Waits for a new 1016/2 request and for the name label to equal the union's name, so the
		// window shows fresh server data. The ?. covers the frames before the window's union is
		// set.
		game.runUntil(() => count(game, 1016, 2) > before && w.labelLeftGroup[0].text == w.union?.getName());
		return w;
	}

	/// <summary>Taps the info button of a member's row in the members tab (CMD_UNION_MEMBER_WORK).</summary>
	static WindowUnionMemberSetting tapMember(TestGame game, WindowUnion w, string name)
	{
		// Switches to the members tab. Tab buttons share command 14 and are told apart by their
		// object name.
		w.change(tab(w, "buildButton2"), 14);
		// A short run lets the members table build its rows before they are searched.
		game.run(0.05f);
		// Matches with Contains because some row names are wrapped in colour markup. The player's
		// own row is shown with ColorKit's BULE colour.
		w.tableAllMember.GetComponentsInChildren<WindowUnion_MemberBOX>().Single(r => r.labelName.text.Contains(name)).infoButton.gameObject.SendMessage("OnClick");
		return TestGame.window<WindowUnionMemberSetting>("WindowUnionMemberSetting");
	}

	// The apply list shows the unions and a row's view opens its details; applying sends the union's id and shows the result; the accept push makes the player a member.
	[Fact]
	public void applyToJoinAUnion()
	{
		// A list of two unions, each with id, name, level, an int, a name, member count, member
		// max and declaration. Bears' short 5 and short 20 become the "5/20" checked below.
		string list = "reply 1016 3\nshort 2\n" +
			"long 77\nutf Lions\nbyte 3\nint 1\nutf Leo\nshort 12\nshort 30\nutf Hi\n" +
			"long 78\nutf Bears\nbyte 2\nint 2\nutf Bo\nshort 5\nshort 20\nutf Yo\n";
		// The 1016/4 reply's trailing short 1 is what the apply counter shows after applying.
		using (TestGame game = new TestGame(playerLoad() + list + "reply 1016 4\nbyte 0\nshort 1\n")) {
			game.toCity();
			WindowUnion_Apply w = openApply();
			// The list reply arrives over the network, so the test waits for both rows before
			// picking one by name.
			game.runUntil(() => w.contentXBOX.GetComponentsInChildren<WindowUnion_ApplyBOX>().Length == 2);
			WindowUnion_ApplyBOX bears = w.contentXBOX.GetComponentsInChildren<WindowUnion_ApplyBOX>().First(b => b.LabelName.text == "Bears");
			Assert.Equal("5/20", bears.labelMember.text);
			// Command 4030 with the row's message button opens the other union's details
			// synchronously, so no wait is needed before reading its name.
			w.change(bears.unionMessage, 4030);
			Assert.Equal("Bears", TestGame.window<WindowOtherUnion>("WindowOtherUnion").labelLeftGroup[0].text);
			w.change(bears.applyButton, 1503);
			waitTip(game, "@UnionApply_0");
			// After the sub byte, the apply request holds the chosen union's id: 78 for Bears, not
			// the first row's 77.
			Assert.Equal(78, read(last(game, 1016, 4)).readLong());
			Assert.Equal("1", w.applyNum.text);
			// Set before the push, so any 1016/2 request the game makes in response returns Bears
			// and not the old answer.
			game.answer(inUnion(union(id: 78, name: "Bears", chairman: 5)));
			// The push body is a byte 50 followed by the union. After it the player counts as a
			// member of union 78.
			game.server.Push(2003, pushBody("byte 50\n" + union(id: 78, name: "Bears", chairman: 5)));
			waitAlert(game, "@JoinUnionOK");
			Assert.Equal(78, Player.self.getManorBases().getUnionId());
			alertOk(game, "@JoinUnionOK");
			// Confirming the join alert closes the apply window, because the player now belongs to
			// a union.
			Assert.Null(WindowManager.getWindow("WindowUnion_Apply"));
			Assert.Equal("Bears", Player.self.getManorBases().getUnionName());
			clean();
		}
	}

	// Check: an error reply to the list goes to NetErrorManager, which shows its text.
	[Fact]
	public void unionListErrorShowsTheServersText()
	{
		// An error reply's own text, "Server busy", is what the tip must show verbatim, not a
		// translation key.
		using (TestGame game = new TestGame(playerLoad() + "reply 1016 3\nerror 5 Server busy\n")) {
			game.toCity();
			openApply();
			game.runUntil(() => tip() == "Server busy");
			// No rows are built from an error reply.
			Assert.Empty(TestGame.window<WindowUnion_Apply>("WindowUnion_Apply").contentXBOX.GetComponentsInChildren<WindowUnion_ApplyBOX>());
			clean();
		}
	}

	// Create a union from the apply window: the cost shows, the name is sent, the player's union is set.
	[Fact]
	public void createAUnion()
	{
		// 1016/17 answers the creation cost, 1000. 1016/1 answers the created union, id 88, that
		// the player then belongs to.
		using (TestGame game = new TestGame(playerLoad() + "reply 1016 17\nint 1000\nreply 1016 1\n" + union(id: 88, name: "Eagles"))) {
			game.toCity();
			WindowUnion_Apply apply = openApply();
			// Command 1500 from the apply window opens the create window and closes the apply
			// window.
			apply.change(apply, 1500);
			WindowUnion_Create w = TestGame.window<WindowUnion_Create>("WindowUnion_Create");
			// Waits for the cost reply. The label shows it with thousands grouping: 1000 becomes
			// "1,000" in Union_C5's {0}.
			game.runUntil(() => w.needLabel.text == tr("Union_C5").Replace("{0}", "1,000"));
			Assert.Null(WindowManager.getWindow("WindowUnion_Apply"));
			w.inputUnionName.text = "Eagles";
			w.change(w, 1502);
			alertOk(game, "@Union Create success");
			// The create request's body after the sub byte is the typed name as UTF.
			Assert.Equal("Eagles", read(last(game, 1016, 1)).readUTF());
			Assert.Null(WindowManager.getWindow("WindowUnion_Create"));
			Assert.Equal(88, Player.self.getManorBases().getUnionId());
			clean();
		}
	}

	// Check: a creation the player's money cannot pay (the server's cost) stops with the matching alert; nothing is sent.
	[Fact]
	public void createAUnionChecks()
	{
		// A cost of 9000, more than the default player holds, so the create check must refuse.
		using (TestGame game = new TestGame(playerLoad() + "reply 1016 17\nint 9000\n")) {
			game.toCity();
			WindowUnion_Apply apply = openApply();
			apply.change(apply, 1500);
			WindowUnion_Create w = TestGame.window<WindowUnion_Create>("WindowUnion_Create");
			// The check reads the static Union.CREATECOSTMONEY, so the test waits until the reply
			// has set it to 9000 before pressing create.
			game.runUntil(() => Union.CREATECOSTMONEY == 9000);
			w.inputUnionName.text = "Eagles";
			w.change(w, 1502);
			waitAlert(game, "@Union Create error4");
			// Extra frames give a late request time to appear, so the zero count below proves
			// nothing was sent.
			game.run(0.2f);
			Assert.Equal(0, count(game, 1016, 1));
			clean();
		}
	}

	// The union hall shows the union's info and its members; the right tab shows the message board and all unions.
	[Fact]
	public void unionWindowShowsMyUnion()
	{
		// One message-board record by Bob. The board renders it with the unionmsg1 text and Bob in
		// {0}.
		string board = "byte 1\nbyte 1\nutf Bob\nint 1765000000\nint 0\n";
		// The trailing 1016/3 reply fills the all-unions list on the right tab with one union,
		// Bears.
		using (TestGame game = new TestGame(playerLoad() + inUnion(union(records: board)) + "reply 1016 3\nshort 1\nlong 78\nutf Bears\nbyte 2\nint 2\nutf Bo\nshort 5\nshort 20\nutf Yo\n")) {
			game.toCity();
			WindowUnion w = openUnion(game);
			Assert.Equal("Lions", w.labelLeftGroup[0].text);
			Assert.Equal("2/30", w.labelLeftGroup[1].text);
			Assert.Equal("Tester", w.labelLeftGroup[2].text);
			Assert.Equal("Hello", w.labelLeftGroup[5].text);
			// The message settings button is active here because the player is the default
			// chairman.
			Assert.True(w.msgSettingButton.gameObject.activeSelf);
			w.change(tab(w, "buildButton2"), 14);
			Assert.True(w.centerGroup.activeSelf);
			string[] names = w.tableAllMember.GetComponentsInChildren<WindowUnion_MemberBOX>().Select(r => r.labelName.text).ToArray();
			Assert.Equal(2, names.Length);
			Assert.Contains("Bob", names);
			// The player's own row carries colour markup, so it is matched in its coloured form.
			Assert.Contains(ColorKit.setLabelColor("Tester", UILabelColor.BULE), names);
			w.change(tab(w, "buildButton3"), 14);
			// The right tab fills two lists from separate replies. The test waits until both have
			// their single row.
			game.runUntil(() => w.winUnionMsg.gridMsg.GetComponentsInChildren<WindowUnion_MsgBOX>().Length == 1 && w.winAllUnions.contentXBOX.GetComponentsInChildren<WindowUnion_LookUnionBOX>().Length == 1);
			Assert.Equal(tr("unionmsg1").Replace("{0}", "Bob"), w.winUnionMsg.gridMsg.GetComponentsInChildren<WindowUnion_MsgBOX>()[0].labelName.text);
			WindowUnion_LookUnionBOX bears = w.winAllUnions.contentXBOX.GetComponentsInChildren<WindowUnion_LookUnionBOX>()[0];
			Assert.Equal("Bears", bears.LabelName.text);
			// Command 1514 from a listed union's look button opens WindowOtherUnion.
			w.winAllUnions.change(bears.lookButton, 1514);
			Assert.NotNull(WindowManager.getWindow("WindowOtherUnion"));
			clean();
		}
	}

	// The chairman accepts an applicant, kicks a member and clears the applicants; the table and counts follow the server's union.
	[Fact]
	public void acceptAndKickMembers()
	{
		// Each action's reply returns the whole updated union. Accepting (5) adds Cat, kicking (6)
		// drops Bob, and clearing (7) keeps Tester and Cat. The 1002/17 reply answers the request
		// made when the member settings window opens.
		using (TestGame game = new TestGame(playerLoad() + inUnion(union(applicants: "30003:Cat")) +
			"reply 1016 5\nbyte 0\n" + union(members: "10001:Tester 20002:Bob 30003:Cat") +
			"reply 1016 6\nbyte 0\n" + union(members: "10001:Tester 30003:Cat") + "reply 1016 7\nbyte 0\n" + union(members: "10001:Tester 30003:Cat") +
			"reply 1002 17\nbool false\n")) {
			game.toCity();
			WindowUnion w = openUnion(game);
			// Command 1511 shows the applicants table, where Cat is the only row.
			w.change(w, 1511);
			WindowUnion_MemberBOX row = w.tableAllJoin.GetComponentsInChildren<WindowUnion_MemberBOX>().Single();
			Assert.Equal("Cat", row.labelName.text);
			w.change(row.allowButton, 1509);
			waitTip(game, "@AddMemeber_0");
			// The accept body after the sub byte is the applicant's pid, then name.
			ByteBuffer sent = read(last(game, 1016, 5));
			Assert.Equal(30003, sent.readLong());
			Assert.Equal("Cat", sent.readUTF());
			// "3/30" comes from the server's returned union with three members, not from a local
			// increment.
			Assert.Equal("3/30", w.labelMember.text);
			WindowUnionMemberSetting s = tapMember(game, w, "Bob");
			// Selects the kick option, then 4022 confirms. The kick is sent only after the alert
			// below is accepted.
			s.outMember.gameObject.SendMessage("OnClick");
			s.change(s, 4022);
			alertOk(game, "@RemoveMemeber");
			waitTip(game, "@RemoveMemeber_0");
			Assert.Equal(20002, read(last(game, 1016, 6)).readLong());
			Assert.Equal("2/30", w.labelMember.text);
			// The member box of the union now held by the player has no entry for Bob's pid.
			Assert.Null(w.union.getMemberBox().getMember(20002));
			// Command 1521 clears the applicants after its own confirmation alert.
			w.change(w, 1521);
			alertOk(game, "@Union2_13");
			waitTip(game, "@CLEAR_APPLYS_0");
			Assert.Equal(1, count(game, 1016, 7));
			clean();
		}
	}

	// Check on accepting: a full union takes nobody.
	[Fact]
	public void acceptChecks()
	{
		// memberMax 2 with the two default members makes the union full. No accept reply is given
		// because none may be requested.
		using (TestGame game = new TestGame(playerLoad() + inUnion(union(memberMax: 2, applicants: "30003:Cat")))) {
			game.toCity();
			WindowUnion w = openUnion(game);
			w.change(w, 1511);
			w.change(w.tableAllJoin.GetComponentsInChildren<WindowUnion_MemberBOX>().Single().allowButton, 1509);
			// The tip comes from the local check before sending, so the count of 1016/5 stays 0.
			waitTip(game, "@AddMemeber_1");
			Assert.Equal(0, count(game, 1016, 5));
			clean();
		}
	}

	// Check on kicking: only the chairman gets the kick box; a vice-chairman sees the member's post, and confirming only closes.
	[Fact]
	public void kickChecks()
	{
		// Bob is chairman and the player is vice-chairman, so the settings window must not offer a
		// kick.
		using (TestGame game = new TestGame(playerLoad() + inUnion(union(chairman: 20002, vices: new long[] { ME })) + "reply 1002 17\nbool false\n")) {
			game.toCity();
			WindowUnionMemberSetting s = tapMember(game, openUnion(game), "Bob");
			// shows[0] is the kick box; it stays hidden for a non-chairman.
			Assert.False(s.shows[0].activeSelf);
			Assert.Equal(tr("MemberSetting8"), s.showpositionLabel.text);
			// Confirming with 4022 here only closes the window: neither an alert nor a request
			// follows.
			s.change(s, 4022);
			game.run(0.2f);
			Assert.Null(WindowManager.getWindow("WindowUnionMemberSetting"));
			Assert.Null(WindowManager.getWindow("Alert"));
			Assert.Equal(0, count(game, 1016, 6));
			clean();
		}
	}

	// The chairman makes a member vice-chairman through the member settings window.
	[Fact]
	public void appointAViceChairman()
	{
		// 1002/17 answers with true and three ints, giving the settings window its data. 1016/10
		// returns the union with Bob as vice-chairman.
		using (TestGame game = new TestGame(playerLoad() + inUnion() + "reply 1002 17\nbool true\nint 10\nint 20\nint 1765000000\n" +
			"reply 1016 10\nbyte 0\n" + union(vices: new long[] { 20002 }))) {
			game.toCity();
			WindowUnion w = openUnion(game);
			WindowUnionMemberSetting s = tapMember(game, w, "Bob");
			// Waits for the settings window's own request so its reply has arrived before the
			// checkboxes are changed.
			game.runUntil(() => count(game, 1002, 17) == 1);
			Assert.Equal("Bob", s.labelName.text);
			// Clearing the member box and ticking the vice box selects promotion. Confirming then
			// sends the 1016/10 appointment.
			s.memberCheckbox.isChecked = false;
			s.viceCheckbox.isChecked = true;
			s.change(s, 4022);
			waitTip(game, "@AddVicechairman_0");
			// The appointment body after the sub byte is Bob's pid.
			Assert.Equal(20002, read(last(game, 1016, 10)).readLong());
			Assert.Null(WindowManager.getWindow("WindowUnionMemberSetting"));
			Assert.True(Player.self.getManorBases().getUnion().isViceChairman(20002));
			clean();
		}
	}

	// Checks: no third vice-chairman; dismissing a vice-chairman sends REMOVE_VICECHAIRMAN.
	[Fact]
	public void viceChairmanLimitAndDismissal()
	{
		string members = "10001:Tester 20002:Bob 30003:Cat 40004:Dan";
		// Two vice-chairmen, Cat and Dan, already hold the posts. Promoting Bob must be refused,
		// while demoting Cat uses the 1016/11 reply with only Dan left.
		using (TestGame game = new TestGame(playerLoad() + inUnion(union(members: members, vices: new long[] { 30003, 40004 })) +
			"reply 1002 17\nbool false\nreply 1016 11\nbyte 0\n" + union(members: members, vices: new long[] { 40004 }))) {
			game.toCity();
			WindowUnion w = openUnion(game);
			WindowUnionMemberSetting s = tapMember(game, w, "Bob");
			s.memberCheckbox.isChecked = false;
			s.viceCheckbox.isChecked = true;
			s.change(s, 4022);
			// The limit tip comes before sending, so no 1016/10 request is made.
			waitTip(game, "@AddVicechairman_4");
			Assert.Equal(0, count(game, 1016, 10));
			// Closes through the window's own close button so the next tapMember opens a fresh
			// settings window.
			s.transform.Find("closeButton").gameObject.SendMessage("OnClick");
			game.run(0.1f);
			s = tapMember(game, w, "Cat");
			// Cat's current post shows the MemberSetting4 text, because Cat is listed in vices.
			Assert.Equal(tr("MemberSetting4"), s.labelWork.text);
			// Ticking member over vice for a vice-chairman is what selects the 1016/11 dismissal.
			s.viceCheckbox.isChecked = false;
			s.memberCheckbox.isChecked = true;
			s.change(s, 4022);
			waitTip(game, "@RemoveVicechairman_0");
			Assert.Equal(30003, read(last(game, 1016, 11)).readLong());
			Assert.False(Player.self.getManorBases().getUnion().isViceChairman(30003));
			clean();
		}
	}

	// The chairman edits the declaration; the hall shows the new one.
	[Fact]
	public void editTheDeclaration()
	{
		using (TestGame game = new TestGame(playerLoad() + inUnion() + "reply 1016 12\nbyte 0\n" + union(declaration: "Roar"))) {
			game.toCity();
			WindowUnion w = openUnion(game);
			w.change(w, 1506);
			WindowSetUnionMessage m = TestGame.window<WindowSetUnionMessage>("WindowSetUnionMessage");
			Assert.Equal("Hello", m.unionMessage.text);
			// Set before confirming, so the hall's reload after the edit reads "Roar". The label
			// wait below depends on this.
			game.answer(inUnion(union(declaration: "Roar")));
			m.unionMessage.text = "Roar";
			m.change(m, NGUITools.CHANGE_CONFIRM);
			// The hall label changes only after that reload. Waiting on it also proves the confirm
			// sent the edit.
			game.runUntil(() => w.labelLeftGroup[5].text == "Roar");
			Assert.Equal("Roar", read(last(game, 1016, 12)).readUTF());
			Assert.Null(WindowManager.getWindow("WindowSetUnionMessage"));
			clean();
		}
	}

	// Checks: a declaration over Union.MAX_DECLARATION or with a forbidden word is refused before sending.
	[Theory]
	[InlineData(101, "message error2")]
	[InlineData(0, "message error1")]
	public void declarationChecks(int length, string key)
	{
		using (TestGame game = new TestGame(playerLoad() + inUnion())) {
			game.toCity();
			WindowUnion w = openUnion(game);
			w.change(w, 1506);
			WindowSetUnionMessage m = TestGame.window<WindowSetUnionMessage>("WindowSetUnionMessage");
			// A positive length gives that many 'a's, one over the limit of 100 for 101. Zero
			// selects a fixed text that the forbidden-word check refuses.
			m.unionMessage.text = length > 0 ? new string('a', length) : "call the admin";
			m.change(m, NGUITools.CHANGE_CONFIRM);
			// Both keys are formatted with "100". The length tip reads the limit from it.
			waitTip(game, Translator.trans(key, "100"));
			Assert.Equal(0, count(game, 1016, 12));
			// A refused declaration keeps the edit window open for another try.
			Assert.NotNull(WindowManager.getWindow("WindowSetUnionMessage"));
			clean();
		}
	}

	// A member leaves: confirm, the server says gone, the hall closes and the apply window opens.
	[Fact]
	public void leaveTheUnion()
	{
		// Bob is chairman, so the player is a plain member for whom command 1515 means leaving.
		using (TestGame game = new TestGame(playerLoad() + inUnion(union(chairman: 20002)) + "reply 1016 8\nbool true\n")) {
			game.toCity();
			WindowUnion w = openUnion(game);
			// Switches to the third tab, where the leave button lives. The run lets that tab load
			// its lists.
			w.change(tab(w, "buildButton3"), 14);
			game.run(0.2f);
			// Set before leaving, so the reload after the server's true reports no union.
			game.answer("reply 1016 2\nbool false\n");
			// Command 1515 goes through the message panel's change with the hall window as source.
			w.winUnionMsg.change(w, 1515);
			// Leaving takes two alerts: a confirmation, then the result after the 1016/8 reply.
			alertOk(game, "@exitunion");
			alertOk(game, "@exitunion0");
			Assert.Equal(1, count(game, 1016, 8));
			Assert.Null(WindowManager.getWindow("WindowUnion"));
			Assert.NotNull(WindowManager.getWindow("WindowUnion_Apply"));
			// After leaving, the player's union id reads 0.
			Assert.Equal(0, Player.self.getManorBases().getUnionId());
			clean();
		}
	}

	// The chairman disbands the union from the dissolution window.
	[Fact]
	public void disbandTheUnion()
	{
		using (TestGame game = new TestGame(playerLoad() + inUnion() + "reply 1016 9\nbool true\n")) {
			game.toCity();
			WindowUnion w = openUnion(game);
			w.change(tab(w, "buildButton3"), 14);
			game.run(0.2f);
			// For the chairman the same 1515 command opens the dissolution window instead of the
			// leave alert.
			w.winUnionMsg.change(w, 1515);
			WindowUnionDissolution d = TestGame.window<WindowUnionDissolution>("WindowUnionDissolution");
			// Set before disbanding, so the game's reload after a successful 1016/9 finds no
			// union.
			game.answer("reply 1016 2\nbool false\n");
			d.change(d, 1525);
			alertOk(game, "@UnionDis5");
			// The hall closes once the reply and reload are handled, so the test waits rather than
			// checking at once.
			game.runUntil(() => WindowManager.getWindow("WindowUnion") == null);
			Assert.Equal(1, count(game, 1016, 9));
			Assert.Null(WindowManager.getWindow("WindowUnionDissolution"));
			Assert.Null(Player.self.getManorBases().getUnion());
			clean();
		}
	}

	// Check: a refused disband keeps the union and shows the server's code.
	[Fact]
	public void disbandRefused()
	{
		// Refusal: false, code byte 2, then the unchanged union. Code 2 is expected as the tip key
		// "@UnionDis_2".
		using (TestGame game = new TestGame(playerLoad() + inUnion() + "reply 1016 9\nbool false\nbyte 2\n" + union())) {
			game.toCity();
			WindowUnion w = openUnion(game);
			w.change(tab(w, "buildButton3"), 14);
			w.winUnionMsg.change(w, 1515);
			WindowUnionDissolution d = TestGame.window<WindowUnionDissolution>("WindowUnionDissolution");
			d.change(d, 1525);
			alertOk(game, "@UnionDis5");
			waitTip(game, "@UnionDis_2");
			Assert.NotNull(WindowManager.getWindow("WindowUnion"));
			// The union id stays 77 after a refusal.
			Assert.Equal(77, Player.self.getManorBases().getUnionId());
			clean();
		}
	}

	static ShowUnionContributeUI openContribute(TestGame game, WindowUnion w, int button)
	{
		// Command 1516 opens the science window, whose contribute panel is built from server data.
		w.change(w, 1516);
		WindowUnionScience sc = TestGame.window<WindowUnionScience>("WindowUnionScience");
		// Waits until the chosen button has a click handler: the panel wires its buttons only
		// after its data arrives.
		game.runUntil(() => sc.unionContribute.conButtons[button].onClick != null);
		sc.unionContribute.conButtons[button].gameObject.SendMessage("OnClick");
		return TestGame.window<ShowUnionContributeUI>("ShowUnionContributeUI");
	}

	// Contribute all the player's money; the union's money label follows the server's union.
	[Fact]
	public void contributeMoney()
	{
		// The 1016/13 reply reports success and returns the union with money 6000, which the panel
		// label must show.
		using (TestGame game = new TestGame(playerLoad() + inUnion() + "reply 1016 13\nbyte 0\n" + union(money: 6000))) {
			game.toCity();
			WindowUnion w = openUnion(game);
			ShowUnionContributeUI c = openContribute(game, w, 1);
			// The player's money from the default load, grouped as "5,000", is the most that can
			// be given.
			Assert.Equal("5,000", c.labelHaveNum.text);
			c.maxButton.gameObject.SendMessage("OnClick");
			c.okButton.gameObject.SendMessage("OnClick");
			waitTip(game, "@UnionContrMsg0");
			ByteBuffer sent = read(last(game, 1016, 13));
			// The body is the kind byte 1, the money button's kind, then the amount: all 5000
			// after maxButton.
			Assert.Equal(1, sent.readUnsignedByte());
			Assert.Equal(5000, sent.readInt());
			Assert.Null(WindowManager.getWindow("ShowUnionContributeUI"));
			// label_A[0] shows the union's money from the returned union, "6,000".
			Assert.Equal("6,000", TestGame.window<WindowUnionScience>("WindowUnionScience").unionContribute.label_A[0].text);
			clean();
		}
	}

	// Checks: gold cannot be given; giving 0 just closes; a refusal keeps the window with the server's code.
	[Fact]
	public void contributionChecks()
	{
		// The contribution reply refuses with code 3. Only the third contribution below reaches
		// the server.
		using (TestGame game = new TestGame(playerLoad() + inUnion() + "reply 1016 13\nbyte 3\n" + union())) {
			game.toCity();
			WindowUnion w = openUnion(game);
			// Button 0, gold, is refused locally with a tip, and no dialog stays open.
			openContribute(game, w, 0);
			waitTip(game, "@UnionContrMsg2");
			Assert.Null(WindowManager.getWindow("ShowUnionContributeUI"));
			WindowUnionScience sc = TestGame.window<WindowUnionScience>("WindowUnionScience");
			sc.unionContribute.conButtons[1].gameObject.SendMessage("OnClick");
			ShowUnionContributeUI c = TestGame.window<ShowUnionContributeUI>("ShowUnionContributeUI");
			// OK with the amount still 0 just closes the dialog without a request.
			c.okButton.gameObject.SendMessage("OnClick");
			game.run(0.2f);
			Assert.Null(WindowManager.getWindow("ShowUnionContributeUI"));
			Assert.Equal(0, count(game, 1016, 13));
			sc.unionContribute.conButtons[1].gameObject.SendMessage("OnClick");
			c = TestGame.window<ShowUnionContributeUI>("ShowUnionContributeUI");
			// One press of add raises the amount by one step, 1000, as the body check below shows.
			c.addButton.gameObject.SendMessage("OnClick");
			c.okButton.gameObject.SendMessage("OnClick");
			// Code 3 from the reply becomes tip "@UnionContrMsg3". The dialog stays open after a
			// refusal.
			waitTip(game, "@UnionContrMsg3");
			ByteBuffer sent = read(last(game, 1016, 13));
			Assert.Equal(1, sent.readUnsignedByte());
			Assert.Equal(1000, sent.readInt());
			Assert.NotNull(WindowManager.getWindow("ShowUnionContributeUI"));
			clean();
		}
	}

	/// <summary>Opens the union's science window on its research tab and taps a row's details button: the union level (taskType 1) or a research (2).</summary>
	static WindowUnionScience openScience(TestGame game, WindowUnion w, int taskType)
	{
		w.change(w, 1516);
		WindowUnionScience sc = TestGame.window<WindowUnionScience>("WindowUnionScience");
		// Waits for the third 1016/2 request, then runs a little longer so the window builds its
		// rows before the tab switch.
		game.runUntil(() => count(game, 1016, 2) >= 3);
		game.run(0.1f);
		// buildButton5 is the research tab. Its rows carry a taskType that tells the level row (1)
		// from a research row (2).
		sc.change(tab(sc, "buildButton5"), 14);
		sc.unionScience.tableContent.GetComponentsInChildren<UnionScience_Box>().Single(b => b.taskType == taskType).buttonDes.gameObject.SendMessage("OnClick");
		return sc;
	}

	/// <summary>
	/// The need labels of a cost table in row order, for whole-array comparison.
	/// </summary>
	static string[] needs(UITable costRows) { return costRows.GetComponentsInChildren<WindowBuildItem>().Select(r => r.needLabel.text).ToArray(); }

	// The union's level page shows what the next level costs against what the union holds.
	[Fact]
	public void unionUpgradeShowsItsCosts()
	{
		using (TestGame game = new TestGame(playerLoad() + inUnion())) {
			game.toCity();
			WindowUnionScience sc = openScience(game, openUnion(game), 1);
			Assert.True(sc.UnionUpLevelDesGroup.activeSelf);
			Assert.Equal(new[] { "4,000", "2,000", "2,000", "800", "2,000" }, needs(sc.unionUpLevleDes.contentXBOX2));
			// The first cost row's held amount, "1,000", is coloured red because it falls short of
			// the "4,000" needed.
			Assert.Equal(ColorKit.setLabelColor("1,000", UILabelColor.red), sc.unionUpLevleDes.contentXBOX2.GetComponentsInChildren<WindowBuildItem>()[0].haveLabel.text);
			clean();
		}
	}

	/// <summary>
	/// Effects holding one science: count 1, sid 1, level 0. The research page names it at level 0
	/// and the request sends sid 1.
	/// </summary>
	const string BLADES = "byte 1\nshort 1\nbyte 0\n";

	// The chairman researches a union science: its costs show, the sid is sent and the science list comes back.
	[Fact]
	public void researchAUnionScience()
	{
		using (TestGame game = new TestGame(playerLoad() + inUnion(union(effects: BLADES)) + "reply 1016 14\nbyte 0\n" + union(effects: BLADES))) {
			game.toCity();
			WindowUnionScience sc = openScience(game, openUnion(game), 2);
			ShowUnionScienceDes des = sc.unionScienceDes;
			// The page names the science at its current level, 0, through StringKit.toLevel.
			Assert.Equal("Sharp Blades " + StringKit.toLevel(0), des.labelName.text);
			// The first row is the level the research leads to. The next five are its costs.
			Assert.Equal(new[] { StringKit.toLevel(1), "200", "100", "100", "50", "100" }, needs(des.contentXBOX2));
			// Command 1520 sends the research. After the reply the window goes back from the
			// details to the list.
			des.change(des, 1520);
			waitTip(game, "@unionUplevelscience0");
			// The research body after the sub byte is the science sid, 1.
			Assert.Equal(1, read(last(game, 1016, 14)).readUnsignedShort());
			Assert.True(sc.centerGroup.activeSelf);
			Assert.False(sc.UnionScienceDesGroup.activeSelf);
			clean();
		}
	}

	// Check: a research the union's resources cannot pay is refused before sending.
	[Fact]
	public void researchAUnionScienceChecks()
	{
		// Money cut to 100 makes the research unaffordable, so the check refuses before any
		// 1016/14 request.
		using (TestGame game = new TestGame(playerLoad() + inUnion(union(money: 100, effects: BLADES)))) {
			game.toCity();
			ShowUnionScienceDes des = openScience(game, openUnion(game), 2).unionScienceDes;
			des.change(des, 1520);
			waitTip(game, "@unionUplevelscience4");
			Assert.Equal(0, count(game, 1016, 14));
			clean();
		}
	}

	// A running research can be sped up (here refused by the server) and cancelled, each after a confirmation.
	[Fact]
	public void speedUpAndCancelAResearch()
	{
		// One running research with task id 55 for sid 1 at level 0, ending at 1765000600: 600
		// seconds after the tests' fixed moment.
		string research = "byte 1\nbyte 4\nint 55\nshort 0\nbyte 0\nbyte 0\nint 1765000600\nshort 1\n";
		using (TestGame game = new TestGame(playerLoad() + inUnion(union(effects: BLADES, tasks: research)) +
			"reply 1016 15\nbyte 2\n" + union(effects: BLADES, tasks: research) + "reply 1016 16\nbyte 0\n" + union(effects: BLADES))) {
			game.toCity();
			WindowUnion w = openUnion(game);
			w.change(w, 1516);
			WindowUnionScience sc = TestGame.window<WindowUnionScience>("WindowUnionScience");
			game.runUntil(() => count(game, 1016, 2) >= 3);
			game.run(0.1f);
			// buildButton6 is the running-tasks tab. The short run lets its table build the row.
			sc.change(tab(sc, "buildButton6"), 14);
			game.run(0.1f);
			WindowUnionScienceUpleveling_Box3 row = sc.unionUpLeveling.table.GetComponentsInChildren<WindowUnionScienceUpleveling_Box3>().Single();
			Assert.Equal("Sharp Blades " + StringKit.toLevel(0), row.labelName.text);
			row.vButton.gameObject.SendMessage("OnClick");
			alertOk(game, "@unionDecrCD");
			// Code 2 from the speed-up reply shows as tip "@unionDecrCD2".
			waitTip(game, "@unionDecrCD2");
			// Both speed-up and cancel send the task id, 55, after the sub byte.
			Assert.Equal(55, read(last(game, 1016, 15)).readInt());
			// Set before cancelling, so the reload after the cancel reads a union with no task.
			game.answer(inUnion(union(effects: BLADES)));
			row.xButton.gameObject.SendMessage("OnClick");
			alertOk(game, "@unionRemoveTask");
			waitTip(game, "@unionRemoveTask0");
			Assert.Equal(55, read(last(game, 1016, 16)).readInt());
			// The row disappears once that reload is applied, so the test waits before checking
			// the queue.
			game.runUntil(() => sc.unionUpLeveling.table.GetComponentsInChildren<WindowUnionScienceUpleveling_Box3>().Length == 0);
			Assert.Empty(Player.self.getManorBases().getUnion().getQueue().getTechnologyTasks());
			clean();
		}
	}

	// Donate soldiers to the union army: the count is sent, the player's troops go down and the union's go up.
	[Fact]
	public void donateSoldiersToTheUnion()
	{
		// The player holds 500 of sid 1. 1016/23 answers false when the army window opens, and
		// 1016/22 accepts the donation.
		using (TestGame game = new TestGame(playerWithSoldiers(1, 500) + inUnion() + "reply 1016 23\nbool false\nreply 1016 22\nbool true\n")) {
			game.toCity();
			WindowUnion w = openUnion(game);
			w.change(w, 114);
			WindowUnionArmy a = TestGame.window<WindowUnionArmy>("WindowUnionArmy");
			// Waits for the army window's own 1016/23 request so its reply is read before
			// donating.
			game.runUntil(() => count(game, 1016, 23) == 1);
			Assert.Equal(tr("WindowUnionArmy_curHave").Replace("{0}", "500"), a.curhave.text);
			// One add press gives 2 soldiers, which is the count sent and moved below.
			a.tool.addButton.gameObject.SendMessage("OnClick");
			a.change(a.tool.okButton, NGUITools.CHANGE_DONATION);
			waitTip(game, "@UnionContrMsg0");
			ByteBuffer sent = read(last(game, 1016, 22));
			// The donation body is the soldier sid as a short, then the count.
			Assert.Equal(1, sent.readUnsignedShort());
			Assert.Equal(2, sent.readInt());
			// The player's 500 drop to 498 and the union's troops rise from 0 to 2, both after the
			// plain true reply with no union attached.
			Assert.Equal(498, Player.self.getManorBases().getSoldier(1).getNums());
			Assert.Equal(2, Player.self.getManorBases().getUnion().getSoldier(1).getNums());
			Assert.Equal("2", a.leftContent.GetChild(0).GetComponent<WindowArmySelectItem>().num.text);
			clean();
		}
	}

	// Recalling a union march: confirm, the army leaves the list and its troops return to the union.
	[Fact]
	public void recallAUnionMarch()
	{
		// One union march carrying 100 of sid 1, returned by 1016/23 when the army window opens.
		string march = "bool true\nbyte 1\nbool true\nbyte 0\nbyte 1\nshort 1\nbyte 1\nint 100\nbyte 1\nint 0\nint 100\nint 200\nint 1765000300\nint 1765000000\nutf Castle\nint 0\n" +
			"int 0\nint 0\nint 0\nint 0\nint 0\nint 0\nshort 0\nbyte 0\nbool false\n";
		// The union holds 50 of sid 1, and 1002/15 accepts the recall. After it, the marching 100
		// and the held 50 make the 150 checked below.
		using (TestGame game = new TestGame(playerLoad() + inUnion(union(troops: "byte 1\nshort 1\nint 50\nbyte 0\n")) + "reply 1016 23\n" + march + "reply 1002 15\nbool true\n")) {
			game.toCity();
			WindowUnion w = openUnion(game);
			w.change(w, 114);
			WindowUnionArmy a = TestGame.window<WindowUnionArmy>("WindowUnionArmy");
			game.runUntil(() => a.rightContent.GetComponentsInChildren<WindowArmyTaskItem>().Length == 1);
			// {0} is the marching army count, 1 before the recall and 0 after. {1} stays 5.
			Assert.Equal(tr("WIndowUnionArmy_armyTask").Replace("{0}", "1").Replace("{1}", "5"), a.curArmy.text);
			// CHANGE_TROOP from the row's cancel button asks for the recall confirmation.
			a.change(a.rightContent.GetComponentsInChildren<WindowArmyTaskItem>()[0].cancleButton, NGUITools.CHANGE_TROOP);
			alertOk(game, "@WindowUnionArmyFight_troop");
			// Waits for the troops to return: 50 held plus the recalled 100.
			game.runUntil(() => Player.self.getManorBases().getUnion().getSoldier(1).getNums() == 150);
			// The recall body's first byte after the sub byte is 0.
			Assert.Equal(0, read(last(game, 1002, 15)).readUnsignedByte());
			Assert.Equal(tr("WIndowUnionArmy_armyTask").Replace("{0}", "0").Replace("{1}", "5"), a.curArmy.text);
			Assert.Equal("150", a.leftContent.GetChild(0).GetComponent<WindowArmySelectItem>().num.text);
			clean();
		}
	}

	// Check: a player without troops of the picked kind sends nothing.
	[Fact]
	public void donateWithoutSoldiersSendsNothing()
	{
		// The default load holds no soldiers of the kind picked. Only the army window's 1016/23
		// request is answered.
		using (TestGame game = new TestGame(playerLoad() + inUnion() + "reply 1016 23\nbool false\n")) {
			game.toCity();
			WindowUnion w = openUnion(game);
			w.change(w, 114);
			WindowUnionArmy a = TestGame.window<WindowUnionArmy>("WindowUnionArmy");
			game.runUntil(() => count(game, 1016, 23) == 1);
			a.change(a.tool.okButton, NGUITools.CHANGE_DONATION);
			// Half a second of frames gives a wrongly sent donation time to reach the server
			// before the zero count.
			game.run(0.5f);
			Assert.Equal(0, count(game, 1016, 22));
			clean();
		}
	}

	static WindowAlloctionMember openAllocation(TestGame game, WindowUnion w, string packs)
	{
		// Set before opening, so the allocation window's 1016/19 request gets these packs. The key
		// can hold several replies, given in the order listed.
		game.answer("reply 1016 19\n" + packs);
		// Command 7007 opens the gift-pack allocation window, which asks for its packs on opening.
		w.change(w, 7007);
		WindowAllocation a = TestGame.window<WindowAllocation>("WindowAllocation");
		game.runUntil(() => a.activeParent.GetComponentsInChildren<AllocationMessage>().Length == 1);
		AllocationMessage row = a.activeParent.GetComponentsInChildren<AllocationMessage>()[0];
		Assert.Equal("Commander Seal", row.nameLabel.text);
		// Command 7009 from the row's button opens the member picker for that pack.
		a.change(row.button, 7009);
		WindowAlloctionMember m = TestGame.window<WindowAlloctionMember>("WindowAlloctionMember");
		Assert.NotNull(m);
		return m;
	}

	// The chairman gives one of two gift packs to a member; the remaining count follows.
	[Fact]
	public void distributeGiftPacks()
	{
		using (TestGame game = new TestGame(playerLoad() + inUnion() + "reply 1016 20\nbyte 0\n")) {
			game.toCity();
			WindowUnion w = openUnion(game);
			// Two replies for 1016/19: the first lists the pack with 2 left, the second, read
			// after the gift, with 1 left.
			WindowAlloctionMember m = openAllocation(game, w, "byte 0\nbyte 1\nshort 20\nint 2\nreply 1016 19\nbyte 0\nbyte 1\nshort 20\nint 1\n");
			AllocationMemberBox bob = m.allSelectRoot.GetComponentsInChildren<AllocationMemberBox>().Single(b => b.nameLabel.text == "Bob");
			bob.checkBox.isChecked = true;
			// Ticking Bob's box and sending CHANGE_ALLOCATION_SELECT adds him to the picked
			// members. CHANGE_SELECT then sends.
			m.change(bob.button, NGUITools.CHANGE_ALLOCATION_SELECT);
			m.change(m, NGUITools.CHANGE_SELECT);
			waitTip(game, "@WindowAllocationsucces");
			ByteBuffer sent = read(last(game, 1016, 20));
			// The body is the pack's short 20 from the list, the count 1, then Bob's name and pid.
			Assert.Equal(20, sent.readUnsignedShort());
			Assert.Equal(1, sent.readUnsignedShort());
			Assert.Equal("Bob", sent.readUTF());
			Assert.Equal(20002, sent.readLong());
			WindowAllocation a = TestGame.window<WindowAllocation>("WindowAllocation");
			// After the gift the window asks for the packs again. The second reply's count of 1
			// appears in the description.
			game.runUntil(() => count(game, 1016, 19) == 2 && a.activeParent.GetComponentsInChildren<AllocationMessage>().Length == 1);
			Assert.Equal(tr("WindowUnion_AllocationExplation").Replace("{0}", "1"), a.activeParent.GetComponentsInChildren<AllocationMessage>()[0].allacteDesLabel.text);
			Assert.Null(WindowManager.getWindow("WindowAlloctionMember"));
			clean();
		}
	}

	// Checks: nobody picked, or all members for fewer packs, stop before sending.
	[Fact]
	public void distributeGiftPacksChecks()
	{
		using (TestGame game = new TestGame(playerLoad() + inUnion())) {
			game.toCity();
			WindowUnion w = openUnion(game);
			WindowAlloctionMember m = openAllocation(game, w, "byte 0\nbyte 1\nshort 20\nint 1\n");
			// Sending with nobody picked is stopped with a tip.
			m.change(m, NGUITools.CHANGE_SELECT);
			waitTip(game, "@WinowAllocation_NoSelect");
			// Selecting all puts two members against one pack. The check tips
			// "@WinowAllocation_Exceed" and unticks the box again.
			m.selectCheck.isChecked = true;
			m.change(m.selectCheck, NGUITools.CHANGE_CECK);
			waitTip(game, "@WinowAllocation_Exceed");
			Assert.False(m.selectCheck.isChecked);
			Assert.Equal(0, count(game, 1016, 20));
			clean();
		}
	}

	// The dragon trial shows the union's monsters with first blood; attacking opens the march in state 8 and sends the monster.
	[Fact]
	public void dragonTrialAttack()
	{
		// The trial reply names Bob as first blood on one monster. The attack's 1016/25 request is
		// answered with an error, which is enough to count it.
		using (TestGame game = new TestGame(playerLoad() + inUnion() + "reply 1016 21\nshort 1\nshort 1\nutf Bob\nreply 1016 25\nerror 1 busy\n")) {
			game.toCity();
			WindowUnion w = openUnion(game);
			// Command 2021 opens the dragon trial. It shows three monster boxes, and only the one
			// from the reply has button data.
			w.change(w, 2021);
			WindowDragonTrial t = TestGame.window<WindowDragonTrial>("WindowDragonTrial");
			game.runUntil(() => t.contents.GetComponentsInChildren<WindowDragonTrialBox>().Length == 3);
			WindowDragonTrialBox drake = t.contents.GetComponentsInChildren<WindowDragonTrialBox>().First(b => b.button.data != null);
			Assert.Equal(tr("WindowDragonTrialBox_firstkill").Replace("{0}", "Bob"), drake.killName.text);
			// Command 2120 on the monster's button opens the march window, named WindowArmy.
			t.change(drake.button, 2120);
			windowReadyFight army = TestGame.window<windowReadyFight>("WindowArmy");
			Assert.NotNull(army);
			// Command 23 sends the march. The attack body after the sub byte is the monster id, 1.
			army.change(army, 23);
			game.runUntil(() => count(game, 1016, 25) == 1);
			Assert.Equal(1, read(last(game, 1016, 25)).readUnsignedShort());
			clean();
		}
	}

	// Check: after MAX attacks today the trial refuses to open the march.
	[Fact]
	public void dragonTrialDailyLimit()
	{
		long now = 1765000000; // the stand-in's clock (default book, timeFix)
		// The player load's trial record becomes 20 attacks at the tests' moment. Both counts then
		// fall on the same day, giving the "20"/"20" label and the refusal.
		using (TestGame game = new TestGame(playerLoad("bool false\nshort 0\nint 0\nutf icon_head_male1", "bool false\nshort 20\nint " + now + "\nutf icon_head_male1") +
			inUnion() + "reply 1016 21\nshort 1\nshort 1\nutf Bob\n")) {
			game.toCity();
			WindowUnion w = openUnion(game);
			w.change(w, 2021);
			WindowDragonTrial t = TestGame.window<WindowDragonTrial>("WindowDragonTrial");
			game.runUntil(() => t.contents.GetComponentsInChildren<WindowDragonTrialBox>().Any(b => b.button.data != null));
			// {0} is attacks used today and {1} the daily limit: 20 of 20.
			Assert.Equal(tr("WindowDragonTrial_challengecount").Replace("{0}", "20").Replace("{1}", "20"), t.countLabel.text);
			t.change(t.contents.GetComponentsInChildren<WindowDragonTrialBox>().First(b => b.button.data != null).button, 2120);
			// At the limit the tip appears and no march window opens.
			waitTip(game, "@WindowDragonTrial_attacklimit");
			Assert.Null(WindowManager.getWindow("WindowArmy"));
			clean();
		}
	}

	/// <summary>
	/// A castle list with one castle, id 10 at (100,200), held by Wolves.
	/// </summary>
	const string CASTLES = "reply 1022 1\nbyte 1\nbool true\nshort 10\nbyte 1\nshort 100\nshort 200\nint 0\nint 0\nutf Wolves\nbyte 0\n";

	/// <summary>
	/// The castle page reply. protectedEnd 0 leaves the castle open. 2000000000 lies past the
	/// tests' 1765000000, so it is still protected.
	/// </summary>
	static string castleView(int protectedEnd) { return "reply 1022 2\nshort 10\nbyte 1\nshort 100\nshort 200\nutf Wolf\nint " + protectedEnd + "\nutf Wolves\nint 5000\nshort 80\n"; }

	static WindowWorldCity openWorldCity(TestGame game)
	{
		WindowUI ui = TestGame.window<WindowUI>("WindowUI");
		// Command 3044 from the HUD opens the world-city window after the level check.
		ui.change(ui, 3044);
		// Either the window or a refusal tip ends the wait. The return is null when the checks
		// refused.
		game.runUntil(() => WindowManager.getWindow("WindowWorldCity") != null || tip() != null);
		return TestGame.window<WindowWorldCity>("WindowWorldCity");
	}

	// The castle list shows the owner; the castle's page shows its details; the chairman launches a union attack with the union's troops.
	[Fact]
	public void castleWarUnionAttack()
	{
		// 1016/18 answers union level 3, enough for castle war. The union holds 300 of sid 1,
		// which auto-set sends in full. 1016/24 accepts the attack.
		using (TestGame game = new TestGame(inUnion(union(troops: "byte 1\nshort 1\nint 300\nbyte 0\n")) + "reply 1016 18\nshort 3\n" + CASTLES + castleView(0) +
			"reply 1016 23\nbool false\nreply 1016 24\nbyte 0\nbyte 0\n")) {
			game.toCity();
			// The level check needs the union read at login, so the test waits for it before
			// opening.
			game.runUntil(() => Player.self.getManorBases().getUnion() != null);
			WindowWorldCity c = openWorldCity(game);
			// Waits for the castle list reply before tapping its first button.
			game.runUntil(() => c.boxs[0].cityName.text == "Castle");
			Assert.Contains("Wolves", c.boxs[0].occupyUnionName.text);
			c.cityButtons[0].gameObject.SendMessage("OnClick");
			WindowWorldCityOne one = TestGame.window<WindowWorldCityOne>("WindowWorldCityOne");
			game.runUntil(() => one.occupyUnion.text == tr("WinodwWorldCityOne_occupyUnion").Replace("{0}", "Wolves"));
			// The castle page request carries the castle's x and y, 100 and 200.
			ByteBuffer asked = read(last(game, 1022, 2));
			Assert.Equal(100, asked.readUnsignedShort());
			Assert.Equal(200, asked.readUnsignedShort());
			one.joinButton.gameObject.SendMessage("OnClick");
			WindowUnionArmyFight f = TestGame.window<WindowUnionArmyFight>("WindowUnionArmyFight");
			game.runUntil(() => count(game, 1016, 23) == 1);
			// CHANGE_ARMY_AUTO_SET fills the attack from the union's troops before attack is
			// pressed.
			f.change(f, NGUITools.CHANGE_ARMY_AUTO_SET);
			f.attackButton.gameObject.SendMessage("OnClick");
			waitTip(game, "@window army task err0");
			ByteBuffer sent = read(last(game, 1016, 24));
			// Skips one byte. The next must be non-zero and is followed by sid 1.
			sent.readUnsignedByte();
			Assert.True(sent.readUnsignedByte() > 0);
			Assert.Equal(1, sent.readUnsignedShort());
			// All 300 of the union's sid-1 troops left with the attack.
			Assert.Equal(0, Player.self.getManorBases().getUnion().getSoldier(1).getNums());
			clean();
		}
	}

	// Checks: no union, or a union below WindowWorldCity.LIMITLEVEL, gets the level tip and no castle list.
	[Theory]
	[InlineData(false, 3)]
	[InlineData(true, 2)]
	public void castleWarNeedsAUnionOfLevel3(bool inAUnion, int level)
	{
		// Without a union no level is asked, so 1016/18 is never requested. With one, the level of
		// 2 falls below the limit of 3.
		using (TestGame game = new TestGame((inAUnion ? inUnion() : "") + "reply 1016 18\nshort " + level + "\n")) {
			game.toCity();
			if (inAUnion) game.runUntil(() => Player.self.getManorBases().getUnion() != null);
			Assert.Null(openWorldCity(game));
			Assert.Equal(tr("WindowWorldCity_limit").Replace("{0}", "3"), tip());
			// One 1016/18 request only in the union case, and never a castle list request.
			Assert.Equal(inAUnion ? 1 : 0, count(game, 1016, 18));
			Assert.Equal(0, count(game, 1022, 1));
			clean();
		}
	}

	// Check: only the chairman or a vice-chairman may lead the union to a castle.
	[Fact]
	public void castleWarOnlyForOfficers()
	{
		// Bob is chairman and the player a plain member, so joining a castle must be refused.
		using (TestGame game = new TestGame(inUnion(union(chairman: 20002)) + "reply 1016 18\nshort 3\n" + CASTLES + castleView(0))) {
			game.toCity();
			game.runUntil(() => Player.self.getManorBases().getUnion() != null);
			WindowWorldCity c = openWorldCity(game);
			game.runUntil(() => c.boxs[0].cityName.text == "Castle");
			c.cityButtons[0].gameObject.SendMessage("OnClick");
			WindowWorldCityOne one = TestGame.window<WindowWorldCityOne>("WindowWorldCityOne");
			// Waits for the castle page's own request before pressing join.
			game.runUntil(() => count(game, 1022, 2) == 1);
			one.joinButton.gameObject.SendMessage("OnClick");
			// The refusal tip comes before the army window would open.
			waitTip(game, "@window army task err19");
			Assert.Null(WindowManager.getWindow("WindowUnionArmyFight"));
			clean();
		}
	}

	/// <summary>
	/// A union member logs in with this merit (fightScore) and, today (the stand-in's clock), this many of the
	/// merit good exchanged: the server sends one (sid, count) pair per merit good (default book's list: Random Move,
	/// sid 22, 5 a day for 100 merit).
	/// </summary>
	static string meritLogin(int merit, int exchanged)
	{
		// Edits three passages of the player load: fightScore becomes the merit, a record's time
		// becomes the tests' moment, and the change-number list gains sid 22 with today's
		// exchanged count. The CASTLES reply is appended because the shop is reached through the
		// world-city window.
		return playerLoad("# sex, exploit, fightScore, noReadRecord\nbyte 1\nint 0\nint 0\n", "byte 1\nint 0\nint " + merit + "\n",
			"long 0\nint 0\nint 0\nutf\n", "long 0\nint 0\nint 1765000000\nutf\n",
			"# bytesReadChangeNum (Player.cs:1800): ushort 0\nshort 0\n", "short 2\nshort 22\nshort " + exchanged + "\n") +
			inUnion() + "reply 1016 18\nshort 3\n" + CASTLES;
	}

	/// <summary>The world-city window's honour button opens the merit shop; its row's button opens the exchange dialog.</summary>
	static WindowStoreDialog openMeritDialog(TestGame game)
	{
		// Waits for the union and for the merit good list from the login before opening the
		// world-city window.
		game.runUntil(() => Player.self.getManorBases().getUnion() != null && GameDataPort.Instance.MeritorallGoods.Length == 1);
		openWorldCity(game).honorButton.gameObject.SendMessage("OnClick");
		WindowMeritorious shop = TestGame.window<WindowMeritorious>("WindowMeritorious");
		StoreBox row = null;
		// The row is assigned inside the condition, so it holds the found row once the wait ends.
		game.runUntil(() => (row = shop.GetComponentsInChildren<StoreBox>(true).FirstOrDefault(b => b.storeGoodsName.text == "Random Move")) != null);
		row.baseData.gameObject.SendMessage("OnClick");
		WindowStoreDialog dialog = TestGame.window<WindowStoreDialog>("WindowStoreDialog");
		// The dialog is usable once it reaches the normal state.
		game.runUntil(() => dialog.state == GUI_state.normal);
		return dialog;
	}

	// Merit from the login is exchanged for goods: the good is sent, the bag, the merit and the day's count follow the reply.
	[Fact]
	public void meritIsExchangedForGoods()
	{
		// The exchange reply returns sid 22 with count 1 and merit 900: the 1000 from the login
		// minus the cost of 100.
		using (TestGame game = new TestGame(meritLogin(1000, 0) + "reply 1015 5\nbyte 0\nshort 22\nint 1\nint 900\n")) {
			game.toCity();
			WindowStoreDialog dialog = openMeritDialog(game);
			WindowMeritorious shop = TestGame.window<WindowMeritorious>("WindowMeritorious");
			Assert.Equal(Translator.trans("unioncityplaymsg", "1000"), shop.currentMeritor.text);
			Assert.Equal("100", dialog.sNumMoney.text);
			dialog.buyButton.gameObject.SendMessage("OnClick");
			waitTip(game, "@StorechangeMessage");
			// The body is compared whole, including its sub byte 5, then short 0, sid 22 and the
			// count 1.
			Assert.Equal(GameServer.Book.Encode("byte 5\nshort 0\nshort 22\nshort 1"), last(game, 1015, 5).Body);
			Assert.Equal(1, Player.self.getBundle().getPropCount(22));
			// The day's exchanged count for sid 22 rises from 0 to 1.
			Assert.Equal(1, Player.self.getChangeNumBySid(22, 0));
			Assert.Equal(Translator.trans("unioncityplaymsg", "900"), shop.currentMeritor.text);
			clean();
		}
	}

	// Checks: merit not above the cost, or the day's limit reached, sends nothing.
	[Theory]
	[InlineData(100, 0, "@unioncityerror4")]
	[InlineData(1000, 5, "@unioncityerror1")]
	public void meritExchangeChecksSendNothing(int merit, int exchangedToday, string tipKey)
	{
		// Merit 100 is not above the cost of 100, which gives error4. Five exchanged today reaches
		// the limit of 5 a day, which gives error1.
		using (TestGame game = new TestGame(meritLogin(merit, exchangedToday))) {
			game.toCity();
			openMeritDialog(game).buyButton.gameObject.SendMessage("OnClick");
			waitTip(game, tipKey);
			// Extra frames let a wrongly sent exchange reach the server before the zero count.
			game.run(0.3f);
			Assert.Equal(0, count(game, 1015, 5));
			clean();
		}
	}

	/// <summary>The world map (the HUD's scene button, city → manor → world) shows the castle at (100,200) near the manor; tapping it opens its info.</summary>
	static WindowBattleCityInfo openCastle(TestGame game)
	{
		// The position reply places the player at (100,198), and the map reply has castle 10 at
		// (100,200) held by Wolves.
		game.answer("reply 1002 6\nint 100\nint 198\nreply 1002 1\nshort 1\nshort 10\nbyte 1\nshort 100\nshort 200\nint 0\nint 0\nutf Wolves\n");
		foreach (string scene in new[] { "SceneManor", "SceneWorld" }) {
			WindowUI ui = TestGame.window<WindowUI>("WindowUI");
			// The same HUD button with command 11 moves city to manor, then manor to world. Each
			// wait needs the scene and a fresh HUD before the next press.
			ui.change(ui.goCityBtn.GetComponent<NGUI_buttonBase>(), 11);
			game.runUntil(() => SceneManager.instance.compareScene(scene) && WindowManager.getWindow("WindowUI") != null);
		}
		BasesView castle = null;
		// The ?. covers frames before the background window exists. The wait ends when a view with
		// a castle model is built.
		game.runUntil(() => (castle = WindowManager.getWindow("WindowWorldBackGround")?.GetComponentsInChildren<BasesView>(true).FirstOrDefault(v => v.mode is CastleBases)) != null);
		castle.SendMessage("OnClick");
		WindowBattleCityInfo info = TestGame.window<WindowBattleCityInfo>("WindowBattleCityInfo");
		// The title joins the castle name and its coordinates, "Castle(100,200)".
		game.runUntil(() => info.cityNameLabel.text == "Castle(100,200)");
		return info;
	}

	// The castle's info shows its leader; joining the battle opens the live fight with its participant rows.
	[Fact]
	public void watchACastleBattle()
	{
		using (TestGame game = new TestGame(inUnion() + castleView(0) +
			"reply 1022 3\nzip\nbool true\nshort 1\nutf Ann\nint 100\nshort 0\nbool false\nshort 1\nutf Dan\nint 200\nshort 0\nshort 0\nshort 2\nint 1765000000\nshort 0\nend\n")) {
			game.toCity();
			WindowBattleCityInfo info = openCastle(game);
			Assert.Equal("Wolf", info.unionLeaderLabel.text);
			// Opening the fight closes the info window, which the next assertion checks.
			info.change(info, (int)PlayEnum.WINDOW_BATTLE_CITY_FIGHT);
			WindowBattleCityFight fight = TestGame.window<WindowBattleCityFight>("WindowBattleCityFight");
			Assert.Null(WindowManager.getWindow("WindowBattleCityInfo"));
			game.runUntil(() => fight.grid.GetComponentsInChildren<WindowBattleCityItem>().Length == 1);
			WindowBattleCityItem row = fight.grid.GetComponentsInChildren<WindowBattleCityItem>()[0];
			Assert.Contains("Ann", row.leftLabel.text);
			Assert.Contains("Dan", row.rightLabel.text);
			// The attack party label ends with the attacker count, (1).
			Assert.Equal(tr("window city battle attack party") + "(1)", fight.attackLabel.text);
			Assert.Equal("Castle", fight.titleLabel.text);
			clean();
		}
	}

	// Two fighting attackers against one fighting defender: the second row takes the first queued defender,
	// here the castle's NPC army that has no fighters left.
	[Fact]
	public void castleBattleRowsPairMoreAttackersThanDefenders()
	{
		using (TestGame game = new TestGame(inUnion() + castleView(0) +
			"reply 1022 3\nzip\nbool true\nshort 2\nutf Ann\nint 100\nutf Bob\nint 150\nshort 0\nbool false\nshort 1\nutf Dan\nint 200\nshort 1\nutf Eve\nint 250\nshort 1\nutf Guards\nshort 0\nshort 2\nint 1765000000\nshort 0\nend\n")) {
			game.toCity();
			WindowBattleCityInfo info = openCastle(game);
			info.change(info, (int)PlayEnum.WINDOW_BATTLE_CITY_FIGHT);
			WindowBattleCityFight fight = TestGame.window<WindowBattleCityFight>("WindowBattleCityFight");
			game.runUntil(() => fight.grid.GetComponentsInChildren<WindowBattleCityItem>().Length == 2);
			WindowBattleCityItem[] rows = fight.grid.GetComponentsInChildren<WindowBattleCityItem>();
			// The second row pairs the second attacker, Bob, with Guards.
			Assert.Contains("Bob", rows[1].leftLabel.text);
			Assert.Contains("Guards", rows[1].rightLabel.text);
			clean();
		}
	}

	// The battle's parties list the unions on each side; a union already in the battle may send help (march in state 4).
	[Fact]
	public void castleBattlePartiesAndAssist()
	{
		// No fights in 1022/3. 1022/4 lists Wolves on one side and Lions, id 77, the player's
		// union, on the other.
		using (TestGame game = new TestGame(inUnion() + castleView(0) + "reply 1022 3\nzip\nbool false\nend\n" +
			"reply 1022 4\nzip\nbool true\nshort 1\nlong 90\nutf Wolves\nint 9000\nint 3\nshort 1\nlong 77\nutf Lions\nint 4000\nint 2\nend\n")) {
			game.toCity();
			WindowBattleCityInfo info = openCastle(game);
			info.change(info, (int)PlayEnum.WINDOW_BATTLE_CITY_FIGHT);
			WindowBattleCityFight fight = TestGame.window<WindowBattleCityFight>("WindowBattleCityFight");
			game.runUntil(() => count(game, 1022, 3) > 0);
			fight.change(fight, (int)PlayEnum.WINDOW_BATTLE_CITY_ARMY_PARTY);
			WindowBattleCityArmyParty party = TestGame.window<WindowBattleCityArmyParty>("WindowBattleCityArmyParty");
			game.runUntil(() => party.grids.GetComponentsInChildren<WindowBattleCityAssistItem>().Length == 2);
			// The parties request carries the castle's x and y, 100 and 200.
			ByteBuffer asked = read(last(game, 1022, 4));
			Assert.Equal(100, asked.readUnsignedShort());
			Assert.Equal(200, asked.readUnsignedShort());
			Assert.Contains(party.grids.GetComponentsInChildren<WindowBattleCityAssistItem>(), i => i.unionNameLabel.text.Contains("Wolves"));
			// The assist button shows because the player's union, Lions, is already in the battle.
			Assert.True(party.assistButton.activeSelf);
			// Command 3047 opens the march window and closes the parties window.
			party.change(party, 3047);
			Assert.NotNull(WindowManager.getWindow("WindowArmy"));
			Assert.Null(WindowManager.getWindow("WindowBattleCityArmyParty"));
			clean();
		}
	}

	// Check: a protected castle of another union cannot be joined.
	[Fact]
	public void protectedCastleOfAnotherUnion()
	{
		// A protected end of 2000000000, past the tests' clock, for a castle held by Wolves, not
		// the player's Lions.
		using (TestGame game = new TestGame(inUnion() + castleView(2000000000))) {
			game.toCity();
			WindowBattleCityInfo info = openCastle(game);
			info.change(info, (int)PlayEnum.WINDOW_BATTLE_CITY_FIGHT);
			// The refusal is an alert, not a tip. No fight window opens and no 1022/3 request is
			// made.
			waitAlert(game, "@window army task err14");
			Assert.Null(WindowManager.getWindow("WindowBattleCityFight"));
			Assert.Equal(0, count(game, 1022, 3));
			clean();
		}
	}
}
