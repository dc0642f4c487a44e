// Mail, chat, social, items, shop and money jobs, run through the
// game's own windows against the game-server stand-in.
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a TestGame from a script of canned server replies, where a "reply port sub"
/// line starts the answer to that request, "zip" and "end" wrap a zipped part, and "error n text"
/// turns the answer into an error. Each test then enters the city, drives the game's windows
/// through their change calls or OnClick messages, and checks both what the windows show and which
/// request bodies reached game.server.Requests.
/// </summary>
public class SocialTests
{
	// ---- shared steps ----

	static WindowUI ui()
	{
		// The HUD window is looked up again on every call rather than kept in a field.
		return TestGame.window<WindowUI>("WindowUI");
	}

	/// <summary>Presses a WindowUI (HUD) button by the change call it makes and waits for the window.</summary>
	static T open<T>(TestGame game, int type, string name) where T : NGUI_windowBase
	{
		// The HUD's change method gets itself as the sender together with the button code, in
		// place of a real press. runUntil then polls frames until the named window exists, and the
		// lookup after it returns that window.
		ui().change(ui(), type);
		game.runUntil(() => TestGame.window<T>(name) != null);
		return TestGame.window<T>(name);
	}

	static string tip()
	{
		// Returns null while no tips window is open, so the waits that compare tip() with a string
		// keep polling instead of failing on a missing window.
		Tips t = TestGame.window<Tips>("WindowTips");
		return t == null ? null : t.msgLabel.text;
	}

	static void waitTip(TestGame game, string key)
	{
		// The key is translated first because the tips label holds translated text. Server error
		// texts, in contrast, are compared verbatim by the tests that call tip() directly.
		string want = Translator.trans(key);
		game.runUntil(() => tip() == want, 10);
	}

	static Alert alert()
	{
		return TestGame.window<Alert>("Alert");
	}

	static Request[] sent(TestGame game, int port, int sub)
	{
		// Filters every request the test server recorded by port and sub. Tests call Single() on
		// the result to assert that exactly one such request went out, and Empty() to assert that
		// none did.
		return game.server.Requests.Where(r => r.Port == port && r.Sub == sub).ToArray();
	}

	static int count(TestGame game, int port, int sub)
	{
		return sent(game, port, sub).Length;
	}

	/// <summary>The book lines of one listed mail (Mail.bytesReadShow).</summary>
	static string mailRow(long uid, int state, string subject, string from)
	{
		return "long " + uid + "\nbyte " + state + "\nutf " + subject + "\nutf " + from + "\nint 1765000000\n";
	}

	/// <summary>
	/// The reply to the mail-list request (1017/2). Inside the zipped part come three shorts of 1
	/// and then one mail row with uid 77, state 0, subject Hello and sender Friend.
	/// </summary>
	const string OneMail = @"
reply 1017 2
zip
short 1
short 1
short 1
" + "long 77\nbyte 0\nutf Hello\nutf Friend\nint 1765000000\n" + @"
end
";

	static WindowMail openMail(TestGame game)
	{
		// Waits until the list shows exactly one mail, which means the OneMail reply has been
		// read. Any answer script used with openMail must therefore begin with OneMail.
		WindowMail mail = open<WindowMail>(game, 26, "WindowMail");
		game.runUntil(() => mail.getShowMailNum() == 1);
		return mail;
	}

	static void pressRow(WindowMail mail, Transform list)
	{
		list.GetChild(0).gameObject.SendMessage("OnClick");
	}

	// ---- read mail ----

	[Fact]
	public void readMailShowsListAndOpensTheMail()
	{
		// Adds the reply to the read request (1017/12): a type byte of 1, the same uid 77, and the
		// full mail whose sender is Friend and whose content is "How are you".
		string answers = OneMail + @"
reply 1017 12
zip
byte 1
long 77
byte 0
utf Hello
utf Tester
byte 1
int 1765000000
utf Friend
utf How are you
end
";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowMail mail = openMail(game);
			// The first child of contentGetMail is the row built for mail 77.
			WindowMailBox row = mail.contentGetMail.transform.GetChild(0).GetComponent<WindowMailBox>();
			Assert.Equal("Hello", row.mailTitle.text);
			Assert.Equal("Friend", row.mailFormWho.text);
			// Before the mail is read, the row shows icon_ui_mail_1 and the new-mail count is 1.
			// After the click the test expects icon_ui_mail_2 and a count of 0, so reading a mail
			// updates both without the list being fetched again.
			Assert.Equal("icon_ui_mail_1", row.mailIco.spriteName);
			Assert.Equal("1", mail.labelNewMailNum.text);

			// OnClick is sent as a message, the way NGUI delivers a press to the row.
			row.gameObject.SendMessage("OnClick");
			game.runUntil(() => TestGame.window<WindowWriteMail>("WindowWriteMail") != null);
			WindowWriteMail view = TestGame.window<WindowWriteMail>("WindowWriteMail");
			Assert.Equal("Friend", view.sendOrGetNameContent.label.text);
			Assert.Equal("How are you", view.mailContent.label.text);
			Assert.Equal("icon_ui_mail_2", row.mailIco.spriteName);
			Assert.Equal("0", mail.labelNewMailNum.text);
			Request read = sent(game, 1017, 12).Single();
			// The body is compared byte for byte. It starts with the sub number 12 and ends with
			// the mail's uid 77.
			Assert.Equal(new byte[] { 12, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 77 }, read.Body);
		}
	}

	[Theory]
	[InlineData(true, 10)]
	[InlineData(false, 0)]
	public void readSystemMailGrantsItsAwardOnlyWhenReceivable(bool receivable, int goldGained)
	{
		// A system mail (type 2) has an extra bool, the receivable flag, ahead of the mail. Its
		// content uses %$n% as the line separator, and it ends with one award entry whose last
		// int, 10, is the gold that the receivable case expects to gain.
		string answers = OneMail + @"
reply 1017 12
zip
byte 2
bool " + (receivable ? "true" : "false") + @"
long 77
byte 0
utf Gift
utf Tester
byte 2
int 1765000000
utf Line one%$n%Line two
short 1
int 1024
int 10
end
";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowMail mail = openMail(game);
			// Gold is read after the list has loaded and before the click, so only an award
			// granted by reading this mail can change it.
			int gold = Player.self.getSystemGold();
			mail.contentGetMail.transform.GetChild(0).gameObject.SendMessage("OnClick");
			game.runUntil(() => TestGame.window<WindowWriteMail>("WindowWriteMail") != null);
			WindowWriteMail view = TestGame.window<WindowWriteMail>("WindowWriteMail");
			// The %$n% separator in the content becomes a newline in the label.
			Assert.Equal("Line one\nLine two", view.mailContent.label.text);
			Assert.Equal(gold + goldGained, Player.self.getSystemGold());
		}
	}

	// ---- act on a report ----

	const string OneReport = @"
reply 1017 3
zip
short 1
short 1
short 1
long 88
byte 0
utf Scout
utf System
int 1765000000
end
reply 1017 3
zip
short 0
short 0
short 0
end
reply 1017 12
zip
byte 8
long 88
byte 0
utf Scout
utf Tester
byte 8
int 1765000000
utf Farm
int 40
int 42
int 0
int 0
int 0
int 0
int 0
byte 1
short 60
utf
byte 0
byte 0
byte 0
byte 0
int 900
int 12000
int 0
int 3600
int 0
utf
end
";

	/// <summary>
	/// Change code 16 switches the mailbox to the list that getShowLogMailNum counts. Pressing its
	/// only row sends the read request, and the resource survey window opens once the type 8 reply
	/// for Farm at 40,42 has been read.
	/// </summary>
	static WindowMail_ResourceSurvey openReport(TestGame game)
	{
		WindowMail mail = open<WindowMail>(game, 26, "WindowMail");
		mail.change(mail, 16);
		game.runUntil(() => mail.getShowLogMailNum() == 1);
		mail.contentGetLogMail.transform.GetChild(0).gameObject.SendMessage("OnClick");
		game.runUntil(() => TestGame.window<WindowMail_ResourceSurvey>("WindowMail_ResourceSurvey") != null);
		return TestGame.window<WindowMail_ResourceSurvey>("WindowMail_ResourceSurvey");
	}

	[Fact]
	public void scoutReportOpensAndIsDeleted()
	{
		// The bare "reply 1017 6" answers the delete request without a body. OneReport's second,
		// empty 1017/3 reply is what the list refresh after the delete receives.
		using (TestGame game = new TestGame(OneReport + "reply 1017 6\n")) {
			game.toCity();
			WindowMail_ResourceSurvey report = openReport(game);
			// Label 1 combines the name and coordinates from the reply, so Farm, 40 and 42 become
			// "Farm (40,42)".
			Assert.Equal("Farm (40,42)", report.label_MuBiao[1].text);
			Assert.Equal(new byte[] { 12, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 88 }, sent(game, 1017, 12).Single().Body);

			// Change code 30 on the report deletes it. The test expects the success tip, a closed
			// report window and a single delete request.
			report.change(report, 30);
			waitTip(game, "@Mail_DelOk");
			Assert.Null(TestGame.window<WindowMail_ResourceSurvey>("WindowMail_ResourceSurvey"));
			Assert.Equal(new byte[] { 6, 0, 0, 0, 0, 0, 0, 0, 88, 0, 0 }, sent(game, 1017, 6).Single().Body);
			WindowMail mail = TestGame.window<WindowMail>("WindowMail");
			// Deleting triggers a second list request (1017/3), and its empty reply brings the
			// shown count down to 0.
			game.runUntil(() => count(game, 1017, 3) == 2 && mail.getShowLogMailNum() == 0);
		}
	}

	[Theory]
	[InlineData(40, 42, false)]
	[InlineData(100, 100, true)]
	public void counterAttackFromAReportAimsAtItsPlaceButNotAtOwnManor(int x, int y, bool ownManor)
	{
		// Only the report's name and coordinate lines are swapped, so every other field of the
		// reply stays the same. For the (40,42) case the Replace changes nothing.
		string answers = OneReport.Replace("utf Farm\nint 40\nint 42\n", "utf Farm\nint " + x + "\nint " + y + "\n");
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowMail_ResourceSurvey report = openReport(game);
			// Change code 39 starts the counter-attack. The short run gives the army window or the
			// alert time to appear; the test then expects an alert for the place it marks as the
			// player's own manor and an army window aimed at the coordinates otherwise.
			report.change(report, 39);
			game.run(0.1f);
			windowReadyFight army = TestGame.window<windowReadyFight>("WindowArmy");
			if (ownManor) {
				Assert.Equal(Translator.trans("window army task desc8"), alert().message.text);
				Assert.Null(army);
			} else {
				Assert.Equal(x, army.targetX);
				Assert.Equal(y, army.targetY);
			}
		}
	}

	/// <summary>
	/// The script holds a one-report list (uid 99), the type 3 read reply carrying fight id 777 as
	/// its long, a false answer to the replay request (1023/1), and an empty answer to the
	/// world-chat send (1011/2).
	/// </summary>
	const string BattleReport = @"
reply 1017 3
zip
short 1
short 1
short 1
long 99
byte 0
utf Battle
utf System
int 1765000000
end
reply 1017 12
zip
byte 3
long 99
byte 0
utf Battle
utf Tester
byte 3
int 1765000000
utf Enemy
utf Reds
utf Castle
int 50
int 60
byte 1
int 0
int 100
int 0
int 0
int 0
int 0
long 777
byte 1
int 10
int 20
short 65534
int 0
int 0
int 0
int 0
int 0
byte 0
byte 0
end
reply 1023 1
bool false
reply 1011 2
";

	[Fact]
	public void battleReportIsReplayedAndSharedToWorldChat()
	{
		using (TestGame game = new TestGame(BattleReport)) {
			game.toCity();
			// The sharing step below goes out as a chat send, so a send time left over from an
			// earlier test must not block it.
			MessagePort.LAST_SEND_TIME = 0;
			WindowMail mail = open<WindowMail>(game, 26, "WindowMail");
			mail.change(mail, 16);
			game.runUntil(() => mail.getShowLogMailNum() == 1);
			mail.contentGetLogMail.transform.GetChild(0).gameObject.SendMessage("OnClick");
			game.runUntil(() => TestGame.window<WindowMail_seefight>("WindowMail_SEEFIGHT") != null);
			WindowMail_seefight report = TestGame.window<WindowMail_seefight>("WindowMail_SEEFIGHT");

			// Change code 36 asks the replay request for fight 777. The false answer produces the
			// "@invaild fight id" tip rather than a replay.
			report.change(report, 36);
			waitTip(game, "@invaild fight id");
			Assert.Equal(Book.Encode("byte 1\nlong 777"), sent(game, 1023, 1).Single().Body);

			report.change(report, 40);
			game.runUntil(() => count(game, 1011, 2) == 1);
			byte[] body = sent(game, 1011, 2)[0].Body;
			// The share message ends with int 9, byte 1 and long 777, which take 4 + 1 + 8 = 13
			// bytes. That is why only the last 13 bytes are compared, while the leading byte must
			// be the sub number 2.
			Assert.Equal(Book.Encode("int 9\nbyte 1\nlong 777"), body.Skip(body.Length - 13).ToArray());
			Assert.Equal(2, body[0]);
			// After sharing, the test expects both the report window and the mailbox to close.
			game.run(0.2f);
			Assert.Null(TestGame.window<WindowMail_seefight>("WindowMail_SEEFIGHT"));
			Assert.Null(TestGame.window<WindowMail>("WindowMail"));
		}
	}

	[Fact]
	public void reportDeleteRefusedShowsTheServerError()
	{
		// The delete is answered with error 1 and the text "mail gone". That text must show as the
		// tip verbatim, and the report window must stay open.
		using (TestGame game = new TestGame(OneReport + "reply 1017 6\nerror 1 mail gone\n")) {
			game.toCity();
			WindowMail_ResourceSurvey report = openReport(game);
			report.change(report, 30);
			game.runUntil(() => tip() == "mail gone", 10);
			Assert.NotNull(TestGame.window<WindowMail_ResourceSurvey>("WindowMail_ResourceSurvey"));
		}
	}

	// ---- clear mailbox / reports / events ----

	[Theory]
	[InlineData(15, 1017, 7, "@windowMail_Clear_1")]
	[InlineData(16, 1017, 8, "@windowMail_Clear_2")]
	[InlineData(14, 1037, 2, "@CLEAR_APPLYS_0")]
	public void clearEmptiesTheShownTab(int tab, int port, int sub, string tipKey)
	{
		// The script holds the one-mail list, then an empty mail list and an empty report list for
		// the refreshes after clearing, then bodiless replies for all three clear requests. Each
		// case names the tab code, the port and sub its clear request must use, and the tip it
		// must show.
		string answers = OneMail + @"
reply 1017 2
zip
short 0
short 0
short 0
end
reply 1017 3
zip
short 0
short 0
short 0
end
reply 1017 7
reply 1017 8
reply 1037 2
";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowMail mail = openMail(game);
			mail.change(mail, tab);
			// Change code 28 clears whichever tab the previous change selected.
			mail.change(mail, 28);
			waitTip(game, tipKey);
			Assert.Single(sent(game, port, sub));
			// Together with the Single check above, this shows that exactly one clear request of
			// the three kinds was sent, so clearing one tab does not clear the others.
			Assert.Equal(1, count(game, 1017, 7) + count(game, 1017, 8) + count(game, 1037, 2));
			// In every case the test expects the mail list to end up empty, and the empty 1017/2
			// reply in the script is what serves that.
			game.runUntil(() => mail.getShowMailNum() == 0);
		}
	}

	// ---- write, reply to and delete mail ----

	const string ReadNormal = @"
reply 1017 12
zip
byte 1
long 77
byte 0
utf Hello
utf Tester
byte 1
int 1765000000
utf Friend
utf How are you
end
";

	static WindowWriteMail openWrite(TestGame game, string to, string body)
	{
		WindowMail mail = open<WindowMail>(game, 26, "WindowMail");
		// Change code 27 opens the write window, which is fetched right away without a wait. The
		// fields are then filled as a player would type them, always with the title "Hi".
		mail.change(mail, 27);
		WindowWriteMail write = TestGame.window<WindowWriteMail>("WindowWriteMail");
		write.sendOrGetNameContent.text = to;
		write.mailTitleContent.text = "Hi";
		write.mailContent.text = body;
		return write;
	}

	static WindowWriteMail readFirstMail(TestGame game)
	{
		WindowMail mail = openMail(game);
		mail.contentGetMail.transform.GetChild(0).gameObject.SendMessage("OnClick");
		game.runUntil(() => TestGame.window<WindowWriteMail>("WindowWriteMail") != null);
		return TestGame.window<WindowWriteMail>("WindowWriteMail");
	}

	[Fact]
	public void writtenMailIsSentAndCounted()
	{
		using (TestGame game = new TestGame("reply 1017 4\n")) {
			game.toCity();
			WindowWriteMail write = openWrite(game, "Friend", "Body");
			// The send command goes through the window's send button as the sender.
			write.change(write.sendMailButton, (int)ButtonCommand.CMD_WINDOW_MAIL_SEND);
			waitTip(game, "@Mail_SendOk");
			// The request body holds sub 4, a byte 1, then the title, then the recipient, then the
			// body, so the title comes before the name.
			Assert.Equal(Book.Encode("byte 4\nbyte 1\nutf Hi\nutf Friend\nutf Body"), sent(game, 1017, 4).Single().Body);
			Assert.Null(TestGame.window<WindowWriteMail>("WindowWriteMail"));
			// A successful send raises the player's sent-mail count from 0 to 1 and closes the
			// write window.
			Assert.Equal(1, Player.self.getSendMailNum());
		}
	}

	[Theory]
	[InlineData(20, "Friend", 10, "@Mail_man1")]
	[InlineData(19, "Friend", 200, "@Mail_man2")]
	[InlineData(0, "Tester", 10, "@Mail_CanSelf")]
	public void mailInputChecksSendNothing(int sentToday, string to, int bodyLength, string tipKey)
	{
		// the login data's mailTime is today (the tests' clock) and sendMailNum the mails sent since
		string mails = "int 0\n# sendMailNum, recruitTimes, lastRecruitTime, vipLevel, muteTime, gingerTime, gingerCount\nshort 0\n";
		// The first case has already sent 20 mails today and gets Mail_man1. The second has sent
		// 19 but a 200-character body and gets Mail_man2. The third writes to Tester, the receiver
		// name used in this file's read replies, and gets Mail_CanSelf. Each case expects the
		// check to stop the send on the client.
		using (TestGame game = new TestGame(TestGame.load(mails, "int 1765000000\nshort " + sentToday + "\n") + "reply 1017 4\n")) {
			game.toCity();
			WindowWriteMail write = openWrite(game, to, new string('x', bodyLength));
			write.change(write.sendMailButton, (int)ButtonCommand.CMD_WINDOW_MAIL_SEND);
			waitTip(game, tipKey);
			// After the tip appears, the test runs half a second more so that a late send would
			// still be recorded before it asserts that none happened.
			game.run(0.5f);
			Assert.Empty(sent(game, 1017, 4));
			Assert.NotNull(TestGame.window<WindowWriteMail>("WindowWriteMail"));
		}
	}

	[Fact]
	public void refusedMailShowsTheServerErrorAndIsNotCounted()
	{
		// The send is answered with error 3. Its text must appear as the tip, the sent-mail count
		// must stay 0, and the write window must stay open.
		using (TestGame game = new TestGame("reply 1017 4\nerror 3 no such player\n")) {
			game.toCity();
			WindowWriteMail write = openWrite(game, "Nobody", "Body");
			write.change(write.sendMailButton, (int)ButtonCommand.CMD_WINDOW_MAIL_SEND);
			game.runUntil(() => tip() == "no such player", 10);
			Assert.Equal(0, Player.self.getSendMailNum());
			Assert.NotNull(TestGame.window<WindowWriteMail>("WindowWriteMail"));
		}
	}

	[Fact]
	public void replyToAReadMailFillsSenderAndSubject()
	{
		using (TestGame game = new TestGame(OneMail + ReadNormal)) {
			game.toCity();
			WindowWriteMail view = readFirstMail(game);
			// A window opened by reading a mail hides its send button.
			Assert.False(view.sendMailButton.gameObject.activeSelf);
			// The reply command opens a new write window (NotSame), with the send button shown,
			// the old sender as recipient, and "re:" put before the subject.
			view.change(view.replyButton, (int)ButtonCommand.CMD_WINDOW_MAIL_REPLY_WRITE);
			game.run(0.1f);
			WindowWriteMail reply = TestGame.window<WindowWriteMail>("WindowWriteMail");
			Assert.NotSame(view, reply);
			Assert.True(reply.sendMailButton.gameObject.activeSelf);
			Assert.Equal("Friend", reply.sendOrGetNameContent.label.text);
			Assert.Equal("re:Hello", reply.mailTitleContent.label.text);
		}
	}

	[Fact]
	public void deleteAReadMailReturnsToTheMailbox()
	{
		using (TestGame game = new TestGame(OneMail + ReadNormal + "reply 1017 5\n")) {
			game.toCity();
			WindowWriteMail view = readFirstMail(game);
			view.change(view.deleteButton, (int)ButtonCommand.CMD_WINDOW_MAIL_DELETE);
			waitTip(game, "@Mail_DelOk");
			// The delete request carries sub 5, the uid 77 and a short 0. Afterwards only the
			// mailbox stays open.
			Assert.Equal(Book.Encode("byte 5\nlong 77\nshort 0"), sent(game, 1017, 5).Single().Body);
			Assert.Null(TestGame.window<WindowWriteMail>("WindowWriteMail"));
			Assert.NotNull(TestGame.window<WindowMail>("WindowMail"));
		}
	}

	// ---- chat ----

	static WindowChat1 openChat(TestGame game)
	{
		MessagePort.LAST_SEND_TIME = 0; // a static of the game: the last test's send must not count
		// Change code 4004 on the HUD opens the chat window.
		return open<WindowChat1>(game, 4004, "WindowChat1");
	}

	static void say(WindowChat1 chat, string text)
	{
		// Text typed into the input is sent by change code 4003, on the channel that is currently
		// chosen.
		chat.chatInput.input.text = text;
		chat.change(chat, 4003);
	}

	[Fact]
	public void worldChatIsSentAndShown()
	{
		using (TestGame game = new TestGame("reply 1011 2\n")) {
			game.toCity();
			WindowChat1 chat = openChat(game);
			say(chat, "hello all");
			// worldCache is static, so the wait checks that the newest cached entry has this text
			// rather than looking at the cache's size alone.
			game.runUntil(() => MessagePort.worldCache.size() > 0 && ((Message)MessagePort.worldCache.get(MessagePort.worldCache.size() - 1)).getText() == "hello all");
			// A world message goes out on 1011/2 as sub 2, the text and an int 0.
			Assert.Equal(Book.Encode("byte 2\nutf hello all\nint 0"), sent(game, 1011, 2).Single().Body);
			game.run(0.2f);
			// Passing true to GetComponentsInChildren includes inactive rows in the search.
			Assert.Contains(chat.parentsMessageObjcet.GetComponentsInChildren<MessageContent>(true), m => m.firstNameMessage.text.Contains("hello all"));
		}
	}

	[Theory]
	[InlineData("world", "  ", null)]
	[InlineData("union", "hi", "You are not in a union.")]
	[InlineData("muted", "hi", "You are muted for ")]
	[InlineData("twice", "hi", "Wait ")]
	public void chatChecksStopTheSend(string when, string text, string alertStart)
	{
		// Each case sets up one reason to refuse the send. "world" tries a blank text, "union"
		// first switches channel with code 4001, "muted" sets a mute time, and "twice" sends once
		// and waits for the send time to be set before trying again.
		using (TestGame game = new TestGame("reply 1011 2\nreply 1011 3\n")) {
			game.toCity();
			WindowChat1 chat = openChat(game);
			int before = 0;
			if (when == "union") chat.change(chat, 4001);
			// The mute ends 100 seconds after the game clock's current second.
			if (when == "muted") Player.self.setMuteTime(TimeKit.getSecondTime() + 100);
			if (when == "twice") {
				say(chat, "first");
				game.runUntil(() => MessagePort.LAST_SEND_TIME != 0);
				before = 1;
			}
			say(chat, text);
			game.run(0.5f);
			// Counts across every sub of port 1011. The result is 0 for each refusal and 1 for the
			// twice case, whose first send goes through.
			Assert.Equal(before, game.server.Requests.Count(r => r.Port == 1011));
			// A blank world text is dropped without any alert. The other refusals must show an
			// alert starting with the given text.
			if (alertStart == null) Assert.Null(alert());
			else Assert.StartsWith(alertStart, alert().message.text);
		}
	}

	[Fact]
	public void worldAndUnionChatShowOnTheHudChatLine()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			// Single() also asserts that the HUD holds exactly one chat frame.
			UILabel line = ui().GetComponentsInChildren<ChatFrame>().Single().chatMessageShow;
			// A pushed chat message is a short channel, then the sender name, the sender id, the
			// text and an int 0. The expected lines show channel 3 as World and channel 5 as
			// Union.
			game.server.Push(TcpManager.MESSAGE_PORT, Book.Encode("short 3\nutf Friend\nlong 20002\nutf hi all\nint 0"));
			game.runUntil(() => line.text.Contains("hi all"));
			// The HUD line colours the channel name, shows the sender in [66cccc], and ends with
			// "...".
			Assert.Equal("[ffffff]" + Translator.trans("World") + " [66cccc]Friend[-] :hi all[-]...", line.text);
			game.server.Push(TcpManager.MESSAGE_PORT, Book.Encode("short 5\nutf Friend\nlong 20002\nutf hi union\nint 0"));
			game.runUntil(() => line.text.Contains("hi union"));
			Assert.Equal("[1681d4]" + Translator.trans("Union") + " [66cccc]Friend[-] :hi union[-]...", line.text);
		}
	}

	// ---- chat sender: profile, private chat ----

	[Fact]
	public void pressingASenderShowsProfileAndStartsPrivateChat()
	{
		// The profile reply (1020/1) carries the union name Knights, the battle value 12345 and a
		// head name. The bodiless 1011/1 reply answers the private message.
		string answers = "reply 1020 1\nutf Knights\nint 12345\nutf head_2\nreply 1011 1\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowChat1 chat = openChat(game);
			game.server.Push(TcpManager.MESSAGE_PORT, Book.Encode("short 3\nutf Friend\nlong 20002\nutf hi there\nint 0"));
			MessageContent row = null;
			// The predicate assigns row as a side effect, so the row it finds can be used after
			// the wait.
			game.runUntil(() => (row = chat.parentsMessageObjcet.GetComponentsInChildren<MessageContent>(true)
				.FirstOrDefault(m => m.showMessage != null && m.showMessage.getText() == "hi there")) != null);

			// Change code 4009 with the row's button presses the sender. That asks for the profile
			// of id 20002 and opens the profile window.
			chat.change(row.nguibuttonbase, 4009);
			game.runUntil(() => TestGame.window<WindowChatName>("WindowChatName") != null);
			WindowChatName profile = TestGame.window<WindowChatName>("WindowChatName");
			Assert.Equal(Book.Encode("byte 1\nlong 20002"), sent(game, 1020, 1).Single().Body);
			Assert.Equal("Friend", profile.roleName.text);
			Assert.Equal("Knights", profile.unionName.text);
			// The battle value 12345 is shown with a thousands separator as "12,345".
			Assert.Equal("12,345", profile.battleValue.text);

			game.run(0.1f);
			// Change code 4012 on the profile starts a private chat. The next say then goes out on
			// 1011/1 with the target id 20002 instead of on the world sub.
			profile.change(profile, 4012);
			say(chat, "psst");
			game.runUntil(() => count(game, 1011, 1) == 1);
			Assert.Equal(Book.Encode("byte 1\nlong 20002\nutf psst\nint 0"), sent(game, 1011, 1)[0].Body);
		}
	}

	[Fact]
	public void pressingASharedReportAsksForTheReplayAndRejectsABadId()
	{
		using (TestGame game = new TestGame("reply 1023 1\nbool false\n")) {
			game.toCity();
			WindowChat1 chat = openChat(game);
			// The message carries the same int 9, byte 1 and long trailer as the shared report,
			// here with fight id 4242, which is how the row is found.
			game.server.Push(TcpManager.MESSAGE_PORT, Book.Encode("short 3\nutf Friend\nlong 20002\nutf look\nint 9\nbyte 1\nlong 4242"));
			MessageContent row = null;
			game.runUntil(() => (row = chat.parentsMessageObjcet.GetComponentsInChildren<MessageContent>(true)
				.FirstOrDefault(m => m.showMessage != null && m.showMessage.getFightLogId() == 4242)) != null);
			// Pressing a shared report asks the replay request instead of the profile request. The
			// false answer gives the bad-id tip, and the player stays in the city scene.
			chat.change(row.nguibuttonbase, 4009);
			waitTip(game, "@invaild fight id");
			Assert.Equal(Book.Encode("byte 1\nlong 4242"), sent(game, 1023, 1).Single().Body);
			Assert.Empty(sent(game, 1020, 1));
			Assert.True(SceneManager.instance.compareScene("SceneCity"));
		}
	}

	[Fact]
	public void pressingOwnOrSystemMessageDoesNothing()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			WindowChat1 chat = openChat(game);
			// One message on channel 2 comes from System with id 1. The other comes from Tester
			// with id 10001, which the test treats as the player's own.
			game.server.Push(TcpManager.MESSAGE_PORT, Book.Encode("short 2\nutf System\nlong 1\nutf server notice\nint 0"));
			game.server.Push(TcpManager.MESSAGE_PORT, Book.Encode("short 3\nutf Tester\nlong 10001\nutf my words\nint 0"));
			MessageContent[] rows = null;
			game.runUntil(() => (rows = chat.parentsMessageObjcet.GetComponentsInChildren<MessageContent>(true)
				.Where(m => m.showMessage != null && (m.showMessage.getText() == "server notice" || m.showMessage.getText() == "my words")).ToArray()).Length == 2);
			// Both rows are pressed. Half a second later neither a profile request nor a profile
			// window may exist.
			foreach (MessageContent row in rows) chat.change(row.nguibuttonbase, 4009);
			game.run(0.5f);
			Assert.Empty(sent(game, 1020, 1));
			Assert.Null(TestGame.window<WindowChatName>("WindowChatName"));
		}
	}

	// ---- invite friends, share, rate ----

	/// <summary>The sign-in window's invite button (Sign_A, 92) opens the invite window.</summary>
	static WindowInvit openInvit(TestGame game)
	{
		// Change code 5004 opens the sign-in window, and 92 on it opens the invite window. The
		// short run after that gives the window time to fill itself in.
		WindowSign sign = open<WindowSign>(game, 5004, "WindowSign");
		sign.change(sign, 92);
		game.runUntil(() => TestGame.window<WindowInvit>("WindowInvit") != null);
		game.run(0.1f);
		return TestGame.window<WindowInvit>("WindowInvit");
	}

	[Fact]
	public void bindingAFriendCodeGrantsTheAward()
	{
		// The bind reply holds one award entry whose last int, 10, is the gold the test expects to
		// gain.
		using (TestGame game = new TestGame("reply 1030 3\nshort 1\nint 1024\nint 10\n")) {
			game.toCity();
			WindowInvit invit = openInvit(game);
			int gold = Player.self.getSystemGold();
			invit.input.text = "123456";
			invit.change(invit, 93);
			// "Share success" is compared as plain text, not as a translated key, and only as the
			// start of the tip.
			game.runUntil(() => tip() != null && tip().StartsWith("Share success"), 10);
			// The digits typed in are sent as a long, so "123456" becomes long 123456.
			Assert.Equal(Book.Encode("byte 3\nlong 123456"), sent(game, 1030, 3).Single().Body);
			Assert.Equal(gold + 10, Player.self.getSystemGold());
		}
	}

	[Theory]
	[InlineData("")]
	[InlineData("12a4")]
	public void friendCodeMustBeDigits(string code)
	{
		// Both the empty code and one containing a letter must be refused on the client, with no
		// bind request sent.
		using (TestGame game = new TestGame("reply 1030 3\nshort 1\nint 1024\nint 10\n")) {
			game.toCity();
			WindowInvit invit = openInvit(game);
			invit.input.text = code;
			invit.change(invit, 93);
			waitTip(game, "@chatinputErrorOnlyNum");
			game.run(0.3f);
			Assert.Empty(sent(game, 1030, 3));
		}
	}

	[Fact]
	public void sharingFetchesTheShareCodeOnce()
	{
		// The share-code reply carries 5551234. Once it is stored, a second press of code 88 must
		// not fetch it again.
		using (TestGame game = new TestGame("reply 1030 1\nlong 5551234\n")) {
			game.toCity();
			WindowInvit invit = openInvit(game);
			invit.change(invit, 88);
			game.runUntil(() => Player.self.getShareCode() == 5551234);
			invit.change(invit, 88);
			game.run(0.3f);
			Assert.Single(sent(game, 1030, 1));
		}
	}

	[Fact]
	public void claimingAnInviteTierGrantsItsAward()
	{
		// login data: 5 friends came by the player's share, so tiers 0 (1 friend) and 1 (5 friends) can be claimed
		const string share = "shareFriendNums, changeTime, activityFight, fightTime, state\nint 0\nint 0\nlong 0\n";
		// The replace swaps the int that follows the share fragment from 0 to 5. The claim reply
		// awards 7 gold.
		using (TestGame game = new TestGame(TestGame.load(share + "int 0\n", share + "int 5\n") + "reply 1030 2\nshort 1\nint 1024\nint 7\n")) {
			game.toCity();
			WindowInvit invit = openInvit(game);
			int gold = Player.self.getSystemGold();
			// Tier rows are found by child name. "0001" must be claimable and "0002" must not.
			WindowInvitItem tier = invit.invitParents.Find("0001").GetComponent<WindowInvitItem>();
			Assert.Equal("Money Pack 1", tier.icongrids[0].prop.getName());
			Assert.True(tier.getButton.GetComponent<BoxCollider>().enabled);
			Assert.False(invit.invitParents.Find("0002").GetComponent<WindowInvitItem>().getButton.GetComponent<BoxCollider>().enabled);
			tier.getButton.gameObject.SendMessage("OnClick");
			game.runUntil(() => Player.self.getSystemGold() == gold + 7);
			// The claim request names the tier as byte 1. Afterwards ShareManager reports tier 1
			// as claimed.
			Assert.Equal(Book.Encode("byte 2\nbyte 1"), sent(game, 1030, 2).Single().Body);
			Assert.True(ShareManager.instance.checkGetShareAward(1));
			Assert.Equal(Translator.trans("butState3"), invit.invitParents.Find("0007").GetComponent<WindowInvitItem>().getButton.GetComponentInChildren<UILabel>().text);
		}
	}

	[Fact]
	public void ratingTheGamePaysOnlyOnce()
	{
		// The rating reply carries no amount, yet the test expects 20 gold. A second press must
		// not send again.
		using (TestGame game = new TestGame("reply 1039 1\n")) {
			game.toCity();
			WindowInvit invit = openInvit(game);
			int gold = Player.self.getSystemGold();
			invit.change(invit, 102);
			game.runUntil(() => Player.self.getEvaluate());
			invit.change(invit, 102);
			game.run(0.3f);
			Assert.Single(sent(game, 1039, 1));
			Assert.Equal(gold + 20, Player.self.getSystemGold());
		}
	}

	// ---- gift code ----

	static WindowGetTreasure openTreasure(TestGame game)
	{
		// Change code 3072 opens the game settings, and 72 opens the settings window, which is
		// fetched right away without a wait.
		WindowGameSetting setting = open<WindowGameSetting>(game, 3072, "WindowGameSetting");
		setting.change(setting, 72);
		WindowSetting more = TestGame.window<WindowSetting>("WindowSetting");
		// the change call of the gift-code button (the window takes it from any of its buttons)
		more.change(more.selects[0].GetComponent<NGUI_buttonBase>(), 94);
		return TestGame.window<WindowGetTreasure>("WindowGetTreasure");
	}

	[Fact]
	public void giftCodeIsSentAndRefusalShown()
	{
		// The code is sent on 1042/1 as a utf string. The refusal text "code used" comes back as
		// the tip verbatim.
		using (TestGame game = new TestGame("reply 1042 1\nerror 2 code used\n")) {
			game.toCity();
			WindowGetTreasure treasure = openTreasure(game);
			treasure.input.text = "ABCDEFGH12345678";
			treasure.change(treasure, 3045);
			game.runUntil(() => tip() == "code used", 10);
			Assert.Equal(Book.Encode("byte 1\nutf ABCDEFGH12345678"), sent(game, 1042, 1).Single().Body);
		}
	}

	[Theory]
	[InlineData("ABCDEFGH1234567")]
	[InlineData("ABCDEFGH123456789")]
	public void giftCodeMustHave16Characters(string code)
	{
		// Codes of 15 and of 17 characters are both refused on the client, so only exactly 16
		// characters are sent.
		using (TestGame game = new TestGame("reply 1042 1\n")) {
			game.toCity();
			WindowGetTreasure treasure = openTreasure(game);
			treasure.input.text = code;
			treasure.change(treasure, 3045);
			waitTip(game, "@WindowGetTreasure_Error");
			game.run(0.3f);
			Assert.Empty(sent(game, 1042, 1));
		}
	}

	// ---- rankings ----

	static string rankReply(int sub, int ownRank)
	{
		// A ranking reply holds the player's own rank (−1 when unranked), the name Tester, a short
		// and an int of their own, then a count of 2 and two entries, each a rank, a name, a short
		// and an int. That gives three rows in all.
		return "reply 1024 " + sub + "\nint " + ownRank + "\nutf Tester\nshort 1\nint 900\n"
			+ "short 2\nint 1\nutf Alpha\nshort 30\nint 123456\nint 2\nutf Beta\nshort 28\nint 99000\n";
	}

	[Fact]
	public void rankingsShowOwnEntryFirstAndFetchEachTabOnce()
	{
		// The window requests the fight tab (sub 3) on opening, and switching tabs requests sub 2.
		// So the script answers sub 3 with own rank −1 first and sub 2 with own rank 7 second.
		using (TestGame game = new TestGame(rankReply(3, -1) + rankReply(2, 7))) {
			game.toCity();
			WindowRankTop rank = open<WindowRankTop>(game, 4017, "WindowRankTop");
			Transform fight = rank.rankParentsContents[0].transform;
			game.runUntil(() => fight.GetChildCount() == 3);
			Assert.Equal(Book.Encode("byte 3\nshort 1"), sent(game, 1024, 3).Single().Body);
			RankCell own = fight.Find("000000").GetComponent<RankCell>();
			// Own rank −1 is shown as the green "not charted" text instead of a number.
			Assert.Equal("[118c0a]" + Translator.trans("WIndowRankNotChart") + "[-]", own.rankLabel.text);
			// Alpha's 123456 is shown as "123,456".
			Assert.Contains("123,456", fight.Find("000001").GetComponent<RankCell>().totleStarNumLabel.text);

			rank.change(rank, 4020);
			Transform honour = rank.rankParentsContents[2].transform;
			game.runUntil(() => honour.GetChildCount() == 3);
			Assert.Equal("[118c0a]7[-]", honour.Find("000000").GetComponent<RankCell>().rankLabel.text);

			// Going back to the fight tab sends no second request and leaves its three rows as
			// they were, so each tab is fetched once.
			rank.change(rank, 4018);
			game.run(0.3f);
			Assert.Single(sent(game, 1024, 3));
			Assert.Equal(3, fight.GetChildCount());
		}
	}

	[Theory]
	[InlineData(4019, 1, false)]
	[InlineData(0, 3, true)]
	public void rankingErrorsAreShown(int tab, int sub, bool asTip)
	{
		// the window opens on the fight tab (1024/3)
		using (TestGame game = new TestGame((sub == 3 ? "" : rankReply(3, -1)) + "reply 1024 " + sub + "\nerror 5 rank busy\n")) {
			game.toCity();
			WindowRankTop rank = open<WindowRankTop>(game, 4017, "WindowRankTop");
			if (tab != 0) rank.change(rank, tab);
			if (asTip) game.runUntil(() => tip() == "rank busy", 10);
			else game.runUntil(() => alert() != null && alert().message.text == "rank busy", 10);
		}
	}

	// ---- chronicle ----

	const string ChronicleReply = @"
reply 1032 3
short 2
int 300
utf benji
utf Alpha
utf 2025-12-06
int 1
byte 0
int 400
utf zhanji
utf Lions
utf 2025-12-06
int 7
byte 0
utf Boss
short 45
";

	/// <summary>
	/// Chronicle rows are named by their index, starting at "0".
	/// </summary>
	static string rowText(WindowChronicle chronicle, int row)
	{
		return chronicle.draggPanel.transform.Find(row.ToString()).GetComponent<ChronicleMessage>().contentLabel.text;
	}

	static byte[] lastChronicleRequest(TestGame game)
	{
		return sent(game, 1032, 3).Last().Body;
	}

	[Fact]
	public void chronicleShowsEntriesAndPagesWithinBounds()
	{
		// The reply holds two entries and a total of 45 at its end. At 20 a page that makes 45 /
		// 20, rounded up, 3 pages, hence "1/3". The first request asks for offset 0 and 20 rows.
		using (TestGame game = new TestGame(ChronicleReply)) {
			game.toCity();
			WindowChronicle chronicle = open<WindowChronicle>(game, 3999, "WindowChronicle");
			game.runUntil(() => chronicle.Pages.text == "1/3");
			Assert.Equal(Book.Encode("byte 3\nshort 0\nbyte 20"), lastChronicleRequest(game));
			Assert.Equal("     Windowchronicle joureny 300: Alpha\n", rowText(chronicle, 0));
			// The second entry carries an extra name, Boss, which is shown after Lions.
			Assert.Equal("     Windowchronicle joureny 400: Lions, Boss\n", rowText(chronicle, 1));

			// Pressing previous (4031) on page 1 still sends a request, and it stays at offset 0.
			chronicle.change(chronicle, 4031);
			game.runUntil(() => count(game, 1032, 3) == 2);
			Assert.Equal(Book.Encode("byte 3\nshort 0\nbyte 20"), lastChronicleRequest(game));
			for (int page = 2; page <= 4; page++) {
				// Next (4032) is pressed three times. Each press sends a request, but the offset
				// stops at 40, which is (3 − 1) × 20, so the fourth page is never asked for.
				chronicle.change(chronicle, 4032);
				game.runUntil(() => count(game, 1032, 3) == page + 1);
			}
			Assert.Equal(Book.Encode("byte 3\nshort 40\nbyte 20"), lastChronicleRequest(game));
			game.runUntil(() => chronicle.Pages.text == "3/3");
		}
	}

	// ---- bag items: use / sell ----

	/// <summary>The default book whose login data (the 212 reply's bundle, PropList.bytesRead) holds nums of prop sid.</summary>
	static string bag(int sid, int nums, string answers = "")
	{
		// The empty-bag fragment of the login data is replaced by one holding a single prop, sid
		// with count nums.
		const string empty = "int nums)\nshort 0\n";
		return TestGame.load(empty, "int nums)\nshort 1\nshort " + sid + "\nint " + nums + "\n") + answers;
	}

	static GoodsBox goodsRow(TestGame game, string name)
	{
		WindowGoods goods = open<WindowGoods>(game, 60, "WindowGoods");
		game.run(0.1f);
		// First() fails the test when no bag row carries that name.
		return goods.GetComponentsInChildren<GoodsBox>(true).First(b => b.nameLabel.text == name);
	}

	static WindowGoodsDialog pressUse(TestGame game, GoodsBox row)
	{
		row.useListener.gameObject.SendMessage("OnClick");
		game.runUntil(() => TestGame.window<WindowGoodsDialog>("player/WindowGoodsDialog") != null);
		return TestGame.window<WindowGoodsDialog>("player/WindowGoodsDialog");
	}

	[Fact]
	public void usingBagItemsSpendsThemAndRefreshesTheBag()
	{
		// The bag holds three of prop 8001, shown under the name "Money Pack 1".
		using (TestGame game = new TestGame(bag(8001, 3, "reply 1013 1\n"))) {
			game.toCity();
			GoodsBox row = goodsRow(game, "Money Pack 1");
			Assert.Equal("3", row.countLabel.text);
			WindowGoodsDialog dialog = pressUse(game, row);
			// One press of add raises the amount to 2, which is the count in the request. Using
			// two leaves 3 − 2 = 1.
			dialog.OnAddButton(null);
			dialog.OnUseButton(null);
			waitTip(game, "@WindowResourceList9");
			Assert.Equal(Book.Encode("byte 1\nshort 8001\nshort 0\nshort 2"), sent(game, 1013, 1).Single().Body);
			Assert.Equal(1, Player.self.getBundle().getPropCount(8001));
		}
	}

	[Fact]
	public void sellingBagItemsRemovesThem()
	{
		using (TestGame game = new TestGame(bag(8001, 3, "reply 1013 2\n"))) {
			game.toCity();
			WindowGoodsDialog dialog = pressUse(game, goodsRow(game, "Money Pack 1"));
			// Max sets the amount to all 3, so the sale request carries 3 and the bag ends empty.
			dialog.OnMaxButton(null);
			dialog.OnSaleButton(null);
			waitTip(game, "@WindowResourceList10");
			Assert.Equal(Book.Encode("byte 2\nshort 8001\nshort 3"), sent(game, 1013, 2).Single().Body);
			Assert.Equal(0, Player.self.getBundle().getPropCount(8001));
		}
	}

	[Fact]
	public void refusedUseKeepsTheItems()
	{
		// The use request is answered with error 4. Its text must appear as the tip, and the bag
		// must still hold all 3.
		using (TestGame game = new TestGame(bag(8001, 3, "reply 1013 1\nerror 4 not now\n"))) {
			game.toCity();
			pressUse(game, goodsRow(game, "Money Pack 1")).OnUseButton(null);
			game.runUntil(() => tip() == "not now", 10);
			Assert.Equal(3, Player.self.getBundle().getPropCount(8001));
		}
	}

	[Fact]
	public void unusableItemHasNoUseButton()
	{
		// Prop 30, named "Rune Order", must show no use button.
		using (TestGame game = new TestGame(bag(30, 1))) {
			game.toCity();
			Assert.False(goodsRow(game, "Rune Order").useListener.gameObject.activeSelf);
		}
	}

	// ---- store ----

	static string catalogue(int price)
	{
		// The catalogue reply lists prop 8001 at the given price.
		return "reply 1015 1\nshort 2\nshort 8001\nint " + price + "\n";
	}

	/// <summary>The catalogue comes from GameDataPort's login-time request (a static of the game), so the test waits for this game's reply.</summary>
	static WindowStoreDialog openStoreDialog(TestGame game, int price = 10)
	{
		game.runUntil(() => count(game, 1015, 1) > 0 && GameDataPort.Instance.StoreAllGoods.Any(g => g.goodssId == 8001 && g.goodsPrice == price));
		// Change code 103 opens the store view of the goods window. Code 4013 on a row's button
		// then opens the buy dialog, which is fetched without a wait.
		WindowGoods goods = open<WindowGoods>(game, 103, "WindowGoods");
		StoreBox row = null;
		game.runUntil(() => (row = goods.GetComponentsInChildren<StoreBox>(true).FirstOrDefault(b => b.storeGoodsName.text == "Money Pack 1")) != null);
		goods.store.change(row.baseData, 4013);
		return TestGame.window<WindowStoreDialog>("WindowStoreDialog");
	}

	[Fact]
	public void buyingInTheStorePutsGoodsInTheBag()
	{
		// The buy reply is byte 0 for success, then the prop, a count of 2, and 480 as the new
		// gold. The default 500 minus 2 × 10 gives that same 480.
		string answers = catalogue(10) + "reply 1015 2\nbyte 0\nshort 8001\nint 2\nint 480\nint 0\n";
		using (TestGame game = new TestGame(answers)) {
			game.toCity();
			WindowStoreDialog dialog = openStoreDialog(game);
			// The total shown is the price times the amount: 10 for one, 20 after add.
			Assert.Equal("10", dialog.sNumMoney.text);
			dialog.OnAddButton(null);
			Assert.Equal("20", dialog.sNumMoney.text);
			dialog.change(dialog, 4015);
			waitTip(game, "@StoreBuyMessage");
			Assert.Equal(Book.Encode("byte 2\nshort 8001\nshort 2"), sent(game, 1015, 2).Single().Body);
			Assert.Equal(2, Player.self.getBundle().getPropCount(8001));
			Assert.Equal(480, Player.self.getGold());
		}
	}

	[Theory]
	[InlineData(1, "@windowGoodsMoneyErrorTitle")]
	[InlineData(2, "@GoodsNotFound")]
	[InlineData(3, "@BackpackNotEnoughSpace")]
	public void storeRefusalsAreShownAndNothingIsAdded(int code, string tipKey)
	{
		// A non-zero first byte in the buy reply means a refusal. Codes 1 to 3 each map to their
		// own tip, and neither the bag nor the 500 gold changes.
		using (TestGame game = new TestGame(catalogue(10) + "reply 1015 2\nbyte " + code + "\n")) {
			game.toCity();
			WindowStoreDialog dialog = openStoreDialog(game);
			dialog.change(dialog, 4015);
			waitTip(game, tipKey);
			Assert.Equal(0, Player.self.getBundle().getPropCount(8001));
			Assert.Equal(500, Player.self.getGold());
		}
	}

	[Fact]
	public void emptyQuantityClosesTheStoreDialogWithoutBuying()
	{
		using (TestGame game = new TestGame(catalogue(10) + "reply 1015 2\nbyte 0\nshort 8001\nint 1\nint 490\nint 0\n")) {
			game.toCity();
			WindowStoreDialog dialog = openStoreDialog(game);
			// A blank amount makes the buy press close the dialog without sending a buy request.
			dialog.input.text = " ";
			dialog.change(dialog, 4015);
			game.run(0.3f);
			Assert.Null(TestGame.window<WindowStoreDialog>("WindowStoreDialog"));
			Assert.Empty(sent(game, 1015, 2));
		}
	}

	[Fact]
	public void tooLittleGoldOffersRechargeInsteadOfBuying()
	{
		// The price of 800 is above the player's 500 gold. The alert names the 800 − 500 = 300
		// shortfall, and no buy request is sent.
		using (TestGame game = new TestGame(catalogue(800))) {
			game.toCity();
			WindowStoreDialog dialog = openStoreDialog(game, 800);
			dialog.change(dialog, 4015);
			game.run(0.2f);
			Assert.Empty(sent(game, 1015, 2));
			Assert.Equal(Translator.trans("BuildUpError1_1", "300"), alert().message.text);
			// Answering yes on the alert opens the recharge window.
			alert().closeAlert(alert().yesButton, 0, false);
			game.runUntil(() => TestGame.window<WindowRecharge>("WindowRecharge") != null);
		}
	}

	// ---- VIP ----

	// The server's service pushes (PlayerPort 23) keep one entry a service: a service pushed again is
	// updated in place, a timed one to its new end time.
	[Fact]
	public void aServicePushedAgainIsUpdatedInPlace()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			int end = TimeKit.getSecondTime() + 600;
			// Each push is byte 23, byte 0 and then a service. Service 1 is sent twice with value
			// 10, and timed service 2 is sent with an end 300 seconds early and then with the real
			// end.
			foreach (string service in new[] { "short 1\nshort 10", "short 1\nshort 10", "short 2\nshort 100\nint " + (end - 300), "short 2\nshort 100\nint " + end })
				game.server.Push(TcpManager.PLAYER_PORT, Book.Encode("byte 23\nbyte 0\n" + service));
			// Waiting for the later end time shows that the second push for service 2 replaced the
			// first one's end. Service 1 still reads 10.
			game.runUntil(() => (Player.self.getActivityServer(2) as TimeActivityService)?.getEndTime() == end);
			Assert.Equal(10, Player.self.getActivityServer(1).getValue());
		}
	}

	[Theory]
	[InlineData(0, "Vip Recharge: 300, 1")]
	[InlineData(9, "Vip Recharge 1")]
	public void vipWindowShowsGoldToNextLevel(int vip, string need)
	{
		// the VIP level comes with the login data (212)
		const string VIP = "vipLevel, muteTime, gingerTime, gingerCount\nshort 0\nbyte 0\nint 0\nbyte 0\n";
		// This check makes sure the replace below really finds the fragment. Without it, a changed
		// default book would quietly leave the VIP level at 0.
		Assert.Contains(VIP, TestGame.DefaultBook);
		// Only the fragment's last "int 0\nbyte 0" pair is rewritten, and its byte becomes the VIP
		// level, which the window is expected to show as the current level.
		using (TestGame game = new TestGame(TestGame.DefaultBook.Replace(VIP, VIP.Replace("int 0\nbyte 0", "int 0\nbyte " + vip)))) {
			// The 1021/1 reply is added after the book, and 300 is the amount the VIP 0 case
			// expects to see.
			game.answer("reply 1021 1\nint 300\n");
			game.toCity();
			WindowVip window = open<WindowVip>(game, 4016, "WindowVip");
			game.runUntil(() => window.needGoldNum.text == need);
			Assert.Equal(Book.Encode("byte 1"), sent(game, 1021, 1).Single().Body);
			Assert.Equal(Translator.trans("VipCurVipLabel", vip.ToString()), window.curvipValue.text);
			Assert.Equal(Translator.trans("vip_v1_1"), window.VipMessageObjects[1].GetComponentsInChildren<UILabel>()[1].text);
		}
	}

	[Fact]
	public void vipAndRechargeLinkToEachOther()
	{
		using (TestGame game = new TestGame("reply 1021 1\nint 300\nreply 1021 2\nint 0\nint 60\nreply 1031 5\nbyte 0\n")) {
			game.toCity();
			WindowVip window = open<WindowVip>(game, 4016, "WindowVip");
			// Change code 3054 opens recharge and closes the VIP window.
			window.change(window, 3054);
			game.runUntil(() => TestGame.window<WindowRecharge>("WindowRecharge") != null);
			game.run(0.1f);
			Assert.Null(TestGame.window<WindowVip>("WindowVip"));
			// the recharge window's VIP link spells the prefab "WindowVIP"
			WindowRecharge recharge = TestGame.window<WindowRecharge>("WindowRecharge");
			// Change code 109 opens the VIP window again, and that opening sends a second 1021/1
			// request.
			recharge.change(recharge, 109);
			game.runUntil(() => TestGame.window<WindowVip>("WindowVIP") != null && count(game, 1021, 1) == 2);
		}
	}

	// ---- recharge (in-app purchase) ----

	const string RechargeAnswers = "reply 1021 2\nint 40\nint 60\nreply 1031 5\nbyte 1\nshort 202\nint 2\n";

	[Fact]
	public void rechargeWindowShowsGoldVipProgressGoodsAndGifts()
	{
		using (TestGame game = new TestGame(RechargeAnswers)) {
			game.toCity();
			WindowRecharge recharge = open<WindowRecharge>(game, 115, "WindowRecharge");
			// The wait covers all three parts of the window filling in: the description from
			// 1021/2, three goods rows, and one gift from 1031/5.
			game.runUntil(() => recharge.chargeDes.text != "" && recharge.grid.transform.GetChildCount() == 3 && recharge.giftGrid.transform.GetChildCount() == 1);
			Assert.Equal(Translator.trans("windowrechargetitlegold", "500"), recharge.goldLabel.text);
			Assert.Equal(Translator.trans("WindowRecharge_currentVIP", "0"), recharge.vipLabel.text);
			// The tip text is built from the reply's 40 and 60 with the next level 1 between them.
			Assert.Equal(Translator.trans("WindowRecharge_chargeTips", "40", "1", "60"), recharge.chargeDes.text);
			// The slider value is compared to 0.4 with a precision of 3 decimal places.
			Assert.Equal(0.4f, recharge.slider.sliderValue, 3);
			Assert.Equal("300 Gold", recharge.grid.transform.Find("1").GetComponent<WindowRechargeBox>().nameLabel.text);
			// Gift 202 with count 2 is shown as "Gold Pack*2".
			Assert.Equal("Gold Pack*2", recharge.giftGrid.GetComponentInChildren<GiftItem>().name.text);
			Assert.Equal(Book.Encode("byte 5"), sent(game, 1031, 5).Single().Body);
			Assert.Equal(Book.Encode("byte 2"), sent(game, 1021, 2).Single().Body);
		}
	}

	[Fact]
	public void payButtonBuysNothing()
	{
		using (TestGame game = new TestGame(RechargeAnswers)) {
			game.toCity();
			WindowRecharge recharge = open<WindowRecharge>(game, 115, "WindowRecharge");
			// the window's own VIP request (1021/2) is answered before the requests are counted
			game.runUntil(() => recharge.chargeDes.text != "" && recharge.grid.transform.GetChildCount() == 3);
			// Requests are counted here so that only those sent after the pay press are checked.
			int requests = game.server.Requests.Count;
			WindowRechargeBox second = recharge.grid.transform.Find("1").GetComponent<WindowRechargeBox>();
			// Change code 110 with the box "1" as the sender selects that box, and its sprite
			// turns into the radio mark.
			recharge.change(second.GetComponent<NGUI_buttonBase>(), 110);
			Assert.Equal("icon_radio_fg", second.selectSprite.spriteName);
			// Code 10007 is the pay press. The test expects the not-open tip and gold to stay at
			// 500.
			recharge.change(recharge, 10007);
			waitTip(game, "@WindowRecharge_noOpen");
			game.run(1);
			Assert.Equal(500, Player.self.getGold());
			// only the city's background refreshes (time, resources, vigor, shop lists) may follow
			Assert.DoesNotContain(game.server.Requests.Skip(requests), r => !(r.Port == 6 || r.Port == 1002 || r.Port == 1003 || (r.Port == 1015 && (r.Sub == 1 || r.Sub == 6))));
			// The engine log must hold no purchase line either.
			Assert.DoesNotContain(Engine.log, l => l.Contains("you are buying good"));
		}
	}
}
