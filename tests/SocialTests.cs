// Mail, chat, social, items, shop and money jobs (J44–J58 of shared/jobs/jobs.md), run through the
// game's own windows against the game-server stand-in.
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class SocialTests
{
	// ---- shared steps ----

	static WindowUI ui()
	{
		return TestGame.window<WindowUI>("WindowUI");
	}

	/// <summary>Presses a WindowUI (HUD) button by the change call it makes and waits for the window.</summary>
	static T open<T>(TestGame game, int type, string name) where T : NGUI_windowBase
	{
		ui().change(ui(), type);
		game.runUntil(() => TestGame.window<T>(name) != null);
		return TestGame.window<T>(name);
	}

	static string tip()
	{
		Tips t = TestGame.window<Tips>("WindowTips");
		return t == null ? null : t.msgLabel.text;
	}

	static void waitTip(TestGame game, string key)
	{
		string want = Translator.trans(key);
		game.runUntil(() => tip() == want, 10);
	}

	static Alert alert()
	{
		return TestGame.window<Alert>("Alert");
	}

	static Request[] sent(TestGame game, int port, int sub)
	{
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
		WindowMail mail = open<WindowMail>(game, 26, "WindowMail");
		game.runUntil(() => mail.getShowMailNum() == 1);
		return mail;
	}

	static void pressRow(WindowMail mail, Transform list)
	{
		list.GetChild(0).gameObject.SendMessage("OnClick");
	}

	// ---- J44 read mail ----

	[Fact]
	public void readMailShowsListAndOpensTheMail()
	{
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
			WindowMailBox row = mail.contentGetMail.transform.GetChild(0).GetComponent<WindowMailBox>();
			Assert.Equal("Hello", row.mailTitle.text);
			Assert.Equal("Friend", row.mailFormWho.text);
			Assert.Equal("icon_ui_mail_1", row.mailIco.spriteName);
			Assert.Equal("1", mail.labelNewMailNum.text);

			row.gameObject.SendMessage("OnClick");
			game.runUntil(() => TestGame.window<WindowWriteMail>("WindowWriteMail") != null);
			WindowWriteMail view = TestGame.window<WindowWriteMail>("WindowWriteMail");
			Assert.Equal("Friend", view.sendOrGetNameContent.label.text);
			Assert.Equal("How are you", view.mailContent.label.text);
			Assert.Equal("icon_ui_mail_2", row.mailIco.spriteName);
			Assert.Equal("0", mail.labelNewMailNum.text);
			Request read = sent(game, 1017, 12).Single();
			Assert.Equal(new byte[] { 12, 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 77 }, read.Body);
		}
	}

	[Theory]
	[InlineData(true, 10)]
	[InlineData(false, 0)]
	public void readSystemMailGrantsItsAwardOnlyWhenReceivable(bool receivable, int goldGained)
	{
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
			int gold = Player.self.getSystemGold();
			mail.contentGetMail.transform.GetChild(0).gameObject.SendMessage("OnClick");
			game.runUntil(() => TestGame.window<WindowWriteMail>("WindowWriteMail") != null);
			WindowWriteMail view = TestGame.window<WindowWriteMail>("WindowWriteMail");
			Assert.Equal("Line one\nLine two", view.mailContent.label.text);
			Assert.Equal(gold + goldGained, Player.self.getSystemGold());
		}
	}

	// ---- J45 act on a report ----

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
		using (TestGame game = new TestGame(OneReport + "reply 1017 6\n")) {
			game.toCity();
			WindowMail_ResourceSurvey report = openReport(game);
			Assert.Equal("Farm (40,42)", report.label_MuBiao[1].text);
			Assert.Equal(new byte[] { 12, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 88 }, sent(game, 1017, 12).Single().Body);

			report.change(report, 30);
			waitTip(game, "@Mail_DelOk");
			Assert.Null(TestGame.window<WindowMail_ResourceSurvey>("WindowMail_ResourceSurvey"));
			Assert.Equal(new byte[] { 6, 0, 0, 0, 0, 0, 0, 0, 88, 0, 0 }, sent(game, 1017, 6).Single().Body);
			WindowMail mail = TestGame.window<WindowMail>("WindowMail");
			game.runUntil(() => count(game, 1017, 3) == 2 && mail.getShowLogMailNum() == 0);
		}
	}

	[Fact]
	public void reportDeleteRefusedShowsTheServerError()
	{
		using (TestGame game = new TestGame(OneReport + "reply 1017 6\nerror 1 mail gone\n")) {
			game.toCity();
			WindowMail_ResourceSurvey report = openReport(game);
			report.change(report, 30);
			game.runUntil(() => tip() == "mail gone", 10);
			Assert.NotNull(TestGame.window<WindowMail_ResourceSurvey>("WindowMail_ResourceSurvey"));
		}
	}

	// ---- J46 clear mailbox / reports / events ----

	[Theory]
	[InlineData(15, 1017, 7, "@windowMail_Clear_1")]
	[InlineData(16, 1017, 8, "@windowMail_Clear_2")]
	[InlineData(14, 1037, 2, "@CLEAR_APPLYS_0")]
	public void clearEmptiesTheShownTab(int tab, int port, int sub, string tipKey)
	{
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
			mail.change(mail, 28);
			waitTip(game, tipKey);
			Assert.Single(sent(game, port, sub));
			Assert.Equal(1, count(game, 1017, 7) + count(game, 1017, 8) + count(game, 1037, 2));
			game.runUntil(() => mail.getShowMailNum() == 0);
		}
	}

	// ---- J47 write, reply to and delete mail ----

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
			write.change(write.sendMailButton, (int)KeyType.SEND_MAIL);
			waitTip(game, "@Mail_SendOk");
			Assert.Equal(Book.Encode("byte 4\nbyte 1\nutf Hi\nutf Friend\nutf Body"), sent(game, 1017, 4).Single().Body);
			Assert.Null(TestGame.window<WindowWriteMail>("WindowWriteMail"));
			Assert.Equal(1, Player.self.getSendMailNum());
		}
	}

	[Theory]
	[InlineData(20, "Friend", 10, "@Mail_man1")]
	[InlineData(19, "Friend", 200, "@Mail_man2")]
	[InlineData(0, "Tester", 10, "@Mail_CanSelf")]
	public void mailInputChecksSendNothing(int sentToday, string to, int bodyLength, string tipKey)
	{
		using (TestGame game = new TestGame("reply 1017 4\n")) {
			game.toCity();
			Player.self.setMailTime((int)TimeKit.getSecondTime());
			Player.self.setSendMailNum(sentToday);
			WindowWriteMail write = openWrite(game, to, new string('x', bodyLength));
			write.change(write.sendMailButton, (int)KeyType.SEND_MAIL);
			waitTip(game, tipKey);
			game.run(0.5f);
			Assert.Empty(sent(game, 1017, 4));
			Assert.NotNull(TestGame.window<WindowWriteMail>("WindowWriteMail"));
		}
	}

	[Fact]
	public void refusedMailShowsTheServerErrorAndIsNotCounted()
	{
		using (TestGame game = new TestGame("reply 1017 4\nerror 3 no such player\n")) {
			game.toCity();
			WindowWriteMail write = openWrite(game, "Nobody", "Body");
			write.change(write.sendMailButton, (int)KeyType.SEND_MAIL);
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
			Assert.False(view.sendMailButton.gameObject.activeSelf);
			view.change(view.replyButton, (int)KeyType.REPLY_MAIL);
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
			view.change(view.deleteButton, (int)KeyType.DELETE_MAIL);
			waitTip(game, "@Mail_DelOk");
			Assert.Equal(Book.Encode("byte 5\nlong 77\nshort 0"), sent(game, 1017, 5).Single().Body);
			Assert.Null(TestGame.window<WindowWriteMail>("WindowWriteMail"));
			Assert.NotNull(TestGame.window<WindowMail>("WindowMail"));
		}
	}
}
