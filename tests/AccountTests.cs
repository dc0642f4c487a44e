// Account and session jobs and settings/system jobs, driven through the game's
// own code against the game-server stand-in (see DESIGN.md "Tests").
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class AccountTests
{
	// ---- helpers ----

	/// <summary>The alert window while it is shown (a closed alert stays in the window list, hidden).</summary>
	static Alert alert()
	{
		Alert a = TestGame.window<Alert>("Alert");
		// Giving null for a hidden alert lets runUntil(() => alert() != null) wait for the next
		// alert instead of stopping on one already closed.
		return a != null && a.gameObject.activeInHierarchy ? a : null;
	}

	static void pressAlert(ButtonCommand button)
	{
		// A shown alert is required: with none, alert() gives null and this call throws.
		alert().change(alert(), (int)button);
	}

	static List<Request> since(TestGame game, int count)
	{
		// Callers take Requests.Count before an action and pass it here; with 12 earlier requests,
		// since(game, 12) gives only the ones sent afterwards.
		return game.server.Requests.Skip(count).ToList();
	}

	static bool inScene(string scene)
	{
		// The null check keeps the condition false, without calling compareScene, while no scene
		// is set yet.
		return SceneManager.instance.getScene() != null && SceneManager.instance.compareScene(scene);
	}

	/// <summary>Presses through the login windows (as StartScene does) until cond holds.</summary>
	static void login(TestGame game, Func<bool> cond)
	{
		game.runUntil(() => {
			// The condition is checked before each login attempt, so once it holds no further
			// login is made; until then StartScene.login runs once per frame with the fixed
			// account that later asserts look for ("id=tester", name "Tester").
			if (cond()) return true;
			StartScene.login("tester", "Tester");
			return false;
		});
	}

	/// <summary>Runs frames for real seconds, so that replies to what was sent have come in; gives the first tip shown meanwhile.</summary>
	static string settle(TestGame game, double seconds = 1)
	{
		string tip = null;
		DateTime end = DateTime.Now.AddSeconds(seconds);
		game.runUntil(() => {
			Tips t = TestGame.window<Tips>("WindowTips");
			// Only the first tip seen while active is kept; later tips are ignored, and null is
			// returned when none appeared.
			if (tip == null && t != null && t.gameObject.activeInHierarchy) tip = t.msgLabel.text;
			return DateTime.Now > end;
		});
		return tip;
	}

	static WindowGameSetting openGameSetting()
	{
		WindowUI ui = TestGame.window<WindowUI>("WindowUI");
		// Command 3072 on the HUD opens the settings window, which is looked up straight after
		// with no frame run, so it has to exist once change returns.
		ui.change(ui, 3072);
		return TestGame.window<WindowGameSetting>("WindowGameSetting");
	}

	static void deleteServerCache()
	{
		// File.Delete raises no error when the file is absent, so this works both before and after
		// a test.
		File.Delete(CacheServerManager.tempServerFilePath);
		File.Delete(CacheServerManager.oldServerFilePath);
	}

	// ---- Choose a game server ----

	[Fact]
	public void serverListShowsTheServersAndTheChosenOneLeadsToLogin()
	{
		// With no saved server the list falls back to its last entry, which the first assert
		// checks.
		deleteServerCache();
		try {
			using (TestGame game = new TestGame()) {
				WindowServerList list = null;
				// Waits for the window and for both server boxes in its grid; the assignment
				// inside the lambda keeps the window for the asserts.
				game.runUntil(() => (list = TestGame.window<WindowServerList>("WindowServerList")) != null && list.grid.transform.childCount == 2);
				// no saved server: the last one of the list is current
				Assert.Equal(Translator.trans("window_serverlistName", "Local Test 2"), list.currentServerLabel.text);
				Assert.Equal("1 ~ 20", list.TitleGroup.tapButtonList[0].textLabel.text);
				WindowServerListBox first = list.grid.transform.GetChild(0).GetComponent<WindowServerListBox>();
				// The first box carries the server with sid 10007 in its button data.
				Assert.Equal("10007", ((Server)first.button.data).sid);

				// Choosing a box (3053) changes the label and saves the choice at once, before
				// going on.
				list.change(first.button, 3053);
				Assert.Equal(Translator.trans("window_serverlistName", "Local Test 1"), list.currentServerLabel.text);
				Assert.True(list.selectButtonPanel.activeSelf);
				Assert.False(list.serverListPanel.activeSelf);
				Assert.Equal("10007", CacheServerManager.getLastServer());

				// Command 3055 moves on to login; one short run lets the windows swap, and
				// choosing a server alone sends nothing.
				list.change(list, 3055);
				game.run(0.1f);
				Assert.NotNull(WindowManager.getWindow("WindowLogin"));
				Assert.Null(WindowManager.getWindow("WindowServerList"));
				Assert.Empty(game.server.Requests);
			}
		} finally {
			deleteServerCache();
		}
	}

	[Fact]
	public void malformedServerListShowsTheListError()
	{
		// ResourceManager reads CACHE_PATH ("D:/xmlloader/", relative here) before the packaged file.
		string file = Path.Combine(Directory.GetCurrentDirectory(), "D:", "xmlloader", "config", "test", "server_list.json");
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		// The body string is cut off inside an object, so the server list cannot be parsed and the
		// list error alert appears.
		File.WriteAllText(file, "{\"head\": \"get_server_list_sucess\", \"body\": \"[{\\\"name\\\": \"}");
		try {
			using (TestGame game = new TestGame()) {
				// ServerParser logs what did not parse
				game.expectedErrors.AddRange(new[] { "JsonException", "json string is" });
				game.runUntil(() => alert() != null);
				Assert.Equal(Translator.trans("Widnow server list error2"), alert().message.text);
				Assert.Equal(Translator.trans("error"), alert().title.text);
			}
		} finally {
			// Deleting the "D:" folder recursively removes everything written under it above.
			Directory.Delete(Path.Combine(Directory.GetCurrentDirectory(), "D:"), true);
		}
	}

	// ---- Sign in: input checks ----

	[Fact]
	public void failedCertifyAlertsAndAsksNoRole()
	{
		using (TestGame game = new TestGame()) {
			// The certify book entry "fail:3" makes certify fail with code 3, whose text key is
			// "certify error3".
			game.server.Book.Certify = "fail:3";
			login(game, () => alert() != null);
			Assert.Equal(Translator.trans("certify error3"), alert().message.text);
			Assert.Single(game.server.Certifies);
			Assert.Contains("id=tester", game.server.Certifies[0]);
			// Port 1000 is the role query; a failed certify must not reach it.
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 1000);
		}
	}

	[Fact]
	public void unreachableCertifyAlerts()
	{
		using (TestGame game = new TestGame()) {
			// A listener on port 0 takes a free port from the system and is stopped at once, so
			// certify is pointed at a port where nothing listens.
			System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			free.Start();
			SceneLoginPortDef.CERTIFY_PORT = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			game.expectedErrors.Add("certify is error");
			login(game, () => alert() != null);
			Assert.Equal(Translator.trans("alert"), alert().title.text);
			// Only the title is fixed here; the message is just required to be non-empty.
			Assert.NotEqual("", alert().message.text);
			Assert.Empty(game.server.Certifies);
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 1000);
		}
	}

	/// <summary>
	/// The first reply is a server error whose text is shown as a tip; the second is a plain reply
	/// that leaves no tip, so settle gives null.
	/// </summary>
	[Theory]
	[InlineData("reply 1000 1\nerror 9 no such server", "no such server")]
	[InlineData("reply 1000 1\nutf certify sid is invalid", null)]
	public void getRolePidFailureKeepsThePlayerOnTheLoginScene(string reply, string tip)
	{
		using (TestGame game = new TestGame(reply)) {
			login(game, () => game.server.Requests.Any(r => r.Port == 1000));
			Assert.Equal(tip, settle(game));
			Assert.True(inScene("SceneLogin"));
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 211);
			Assert.Null(WindowManager.getWindow("WindowCreatRole"));
			// No alert may have been added while the login scene stays up.
			Assert.DoesNotContain(Engine.log, l => l.Contains("Alert addwindow"));
		}
	}

	[Fact]
	public void getRolePidTimeoutAlertsAndItsOkLogsInAgain()
	{
		// err2 on the login scene: Alert "@error" whose OK runs NetErrorManager.loginrelink; a second
		// timeout after that OK alerts again
		using (TestGame game = new TestGame("reply 1000 1\nerror 1 @error timeout\nreply 1000 1\nerror 1 @error timeout\nreply 1000 1\nutf 10001")) {
			login(game, () => alert() != null);
			Assert.Equal(Translator.trans("error timeout"), alert().message.text);
			pressAlert(ButtonCommand.CMD_ALERT_OK);
			// Waits for both the second alert and the second role query, since the OK relinks and
			// asks again.
			game.runUntil(() => alert() != null && game.server.Requests.Count(r => r.Port == 1000) == 2);
			pressAlert(ButtonCommand.CMD_ALERT_OK);
			game.runUntil(() => inScene("SceneCity") && WindowManager.getWindow("WindowUI") != null);
			// Three role queries in all, the third answered with a pid, so no role creation (1001)
			// is sent.
			Assert.Equal(3, game.server.Requests.Count(r => r.Port == 1000));
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 1001);
			Assert.Equal("Tester", Player.self.getName());
		}
	}

	// ---- Create a role: input checks ----

	[Theory]
	[InlineData("   ", "inputplayerName", null)]
	[InlineData("xGameMasterx", "can not be use", "gamemaster")]
	public void blankOrForbiddenRoleNameIsRefused(string name, string key, string word)
	{
		using (TestGame game = new TestGame()) {
			WindowCreatRole create = null;
			login(game, () => (create = TestGame.window<WindowCreatRole>("WindowCreatRole")) != null);
			create.userNameInput.text = name;
			// Command 9 submits the name; "xGameMasterx" is refused for containing the word
			// "gamemaster" in another case.
			create.change(create, 9);
			settle(game, 0.5);
			Assert.Equal(word == null ? Translator.trans(key) : Translator.trans(key, word), alert().message.text);
			// Refused names never reach the server: no 1001 request, and the window stays open.
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 1001);
			Assert.NotNull(WindowManager.getWindow("WindowCreatRole"));
		}
	}

	[Fact]
	public void tooLongRoleNameIsCutWithATip()
	{
		using (TestGame game = new TestGame()) {
			WindowCreatRole create = null;
			login(game, () => (create = TestGame.window<WindowCreatRole>("WindowCreatRole")) != null);
			// 27 characters go in; after a few frames the field holds 24 and the tip appears.
			create.userNameInput.text = new string('a', 27);
			game.run(0.2f);
			Assert.Equal(24, create.userNameInput.text.Length);
			Assert.Equal(Translator.trans("chatinputErrorname"), TestGame.window<Tips>("WindowTips").msgLabel.text);
		}
	}

	[Fact]
	public void createRoleErrorShowsTheServersMessage()
	{
		using (TestGame game = new TestGame("reply 1001 1\nerror 3 name taken")) {
			WindowCreatRole create = null;
			login(game, () => (create = TestGame.window<WindowCreatRole>("WindowCreatRole")) != null);
			create.userNameInput.text = "Taken";
			// Command 7 runs before the submit, and the request's last byte, the sex, comes out as
			// 2.
			create.change(create, 7);
			create.change(create, 9);
			game.runUntil(() => TestGame.window<Tips>("WindowTips") != null);
			Assert.Equal("name taken", TestGame.window<Tips>("WindowTips").msgLabel.text);
			Request sent = game.server.Requests.Single(r => r.Port == 1001);
			// byte 1, utf certifyId, utf uid, utf name, short 1, int plant, int server, byte sex
			Assert.Equal(2, sent.Body[sent.Body.Length - 1]);
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 211);
		}
	}

	// ---- Reconnect after a network drop ----

	[Fact]
	public void resumingFromBackgroundRelinksAndReloadsThePlayer()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			game.run(0.5f);
			int before = game.server.Requests.Count;
			// The next two load replies are queued, the second setting the gold to 777, which the
			// wait below looks for.
			game.answer(TestGame.load("int 500\n", "int 777\n"));
			// Pausing and resuming the engine plays the app going to the background and back.
			Engine.Pause(true);
			Engine.Pause(false);
			game.runUntil(() => Player.self.getGold() == 777 && since(game, before).Any(r => r.Port == 1016));
			List<int> ports = since(game, before).Select(r => r.Port).ToList();
			// The reload must go role query 1000, then 211, 212 and 6, in that order.
			Assert.True(ports.IndexOf(1000) < ports.IndexOf(211) && ports.IndexOf(211) < ports.IndexOf(212) && ports.IndexOf(212) < ports.IndexOf(6));
			Assert.True(inScene("SceneCity"));
			Assert.NotNull(WindowManager.getWindow("WindowUI"));
		}
	}

	[Fact]
	public void lostConnectionErrorAlertsAndItsOkReturnsToLogin()
	{
		// the connection drops while the city waits for the mail count (WindowUI): err3, Alert "@error"
		// whose OK runs NetErrorManager.ErrorFun
		using (TestGame game = new TestGame("reply 1017 1\ndrop")) {
			// a request that the city sends just after the drop fails on the closed socket
			game.expectedErrors.Add("send to port");
			// The script answers the mail count request (1017) and then drops the connection.
			game.toCity();
			game.runUntil(() => alert() != null);
			Assert.Equal(Translator.trans("error disconnect"), alert().message.text);
			pressAlert(ButtonCommand.CMD_ALERT_OK);
			game.runUntil(() => inScene("SceneLogin") && WindowManager.getWindow("WindowServerList") != null);
		}
	}

	// ---- Log out / switch server ----

	[Fact]
	public void logOutReturnsToTheServerListAndLogsInAgain()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			// Command 74 in the settings window logs out.
			openGameSetting().change(null, 74);
			game.runUntil(() => inScene("SceneLogin") && WindowManager.getWindow("WindowServerList") != null);
			// After logout the game connection must be closed.
			Assert.False(TcpManager.connect.isActive());
			int before = game.server.Requests.Count;
			game.toCity();
			// the role exists now: getRolePid gives the pid, no role creation
			Assert.Contains(since(game, before), r => r.Port == 211);
			Assert.DoesNotContain(since(game, before), r => r.Port == 1001);
		}
	}

	[Fact]
	public void switchingServerSavesItAndLogsOut()
	{
		deleteServerCache();
		try {
			using (TestGame game = new TestGame()) {
				game.toCity();
				WindowGameSetting setting = openGameSetting();
				// Command 3056 opens the server setting window, whose grid lists both servers
				// after one frame.
				setting.change(setting, 3056);
				WindowServerSetting servers = TestGame.window<WindowServerSetting>("WindowServerSetting");
				game.run(0.1f);
				Assert.Equal(2, servers.grid.transform.childCount);
				WindowServerListBox second = servers.grid.transform.GetChild(1).GetComponent<WindowServerListBox>();
				servers.change(second.button, 3053);
				// Choosing the second box saves sid 10008 at once.
				Assert.Equal("10008", CacheServerManager.getLastServer());
				// Command 3074 logs out; the login list then shows the saved server as current.
				servers.change(servers, 3074);
				game.runUntil(() => inScene("SceneLogin") && TestGame.window<WindowServerList>("WindowServerList") != null
					&& TestGame.window<WindowServerList>("WindowServerList").grid.transform.childCount == 2);
				Assert.Equal(Translator.trans("window_serverlistName", "Local Test 2"), TestGame.window<WindowServerList>("WindowServerList").currentServerLabel.text);
			}
		} finally {
			deleteServerCache();
		}
	}

	// ---- Quit ----

	[Fact]
	public void backKeyAsksToQuitAndCancelKeepsPlaying()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			// Input.keysDown is static, so the key is cleared in finally; otherwise GetKeyDown
			// would report Escape in every later frame and test.
			Input.keysDown.Add(KeyCode.Escape);
			try { game.runUntil(() => alert() != null); } finally { Input.keysDown.Clear(); }
			Assert.Equal(Translator.trans("exit_game"), alert().message.text);
			Assert.Equal(Translator.trans("alert"), alert().title.text);
			pressAlert(ButtonCommand.CMD_ALERT_CANCEL);
			game.run(0.1f);
			Assert.Null(alert());
			// Cancel must leave the game running: no quit flag, still in the city.
			Assert.False(Engine.quit);
			Assert.True(inScene("SceneCity"));
			// GameRoot going away sends the exit notice (213)
			UnityEngine.Object.Destroy(game.root.gameObject);
			game.runUntil(() => game.server.Requests.Any(r => r.Port == 213));
		}
	}

	// ---- Settings ----

	[Fact]
	public void musicSwitchIsSavedOnClose()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			WindowGameSetting gameSetting = openGameSetting();
			gameSetting.change(gameSetting, 72);
			WindowSetting setting = TestGame.window<WindowSetting>("WindowSetting");
			// selects[5] is the music row; its "button_select2" child being active means the
			// switch is on before the toggle.
			GameObject music = setting.selects[5];
			Assert.True(music.transform.FindChild("button_select2").gameObject.activeSelf);
			bool audio = AudioManager.instance.audioSwitch;
			setting.change(music.GetComponent<NGUI_buttonBase>(), 75);
			// After toggling music off, the system switch value is 32, that is 1 << 5, the music
			// bit.
			Assert.Equal(32, Player.self.getManorBases().getSystemSwitch());
			Assert.NotEqual(audio, AudioManager.instance.audioSwitch);
			// Command 3032 closes the window and saves, which sends 1018.
			setting.change(music.GetComponent<NGUI_buttonBase>(), 3032);
			game.runUntil(() => game.server.Requests.Any(r => r.Port == 1018));
			// byte 1, byte n, then (int bit, bool on) for each switch: bit 32 off, the others on
			byte[] body = game.server.Requests.Single(r => r.Port == 1018).Body;
			Assert.Equal(new byte[] { 1, 7 }, body.Take(2));
			for (int i = 0; i < 7; i++) {
				// Each switch takes five bytes after the two-byte head: a four-byte big-endian
				// int, of which the low two bytes are read, then a bool; for i = 5 the bit is read
				// from bytes 29 and 30 (32) and the bool from byte 31 (0).
				Assert.Equal(1 << i, (body[2 + i * 5 + 2] << 8) | body[2 + i * 5 + 3]);
				Assert.Equal(i == 5 ? 0 : 1, body[2 + i * 5 + 4]);
			}
		}
	}

	[Fact]
	public void settingsSendNothingUnchangedAndAlertASaveError()
	{
		using (TestGame game = new TestGame("reply 1018 1\nerror 2 save failed")) {
			game.toCity();
			WindowGameSetting gameSetting = openGameSetting();
			gameSetting.change(gameSetting, 72);
			WindowSetting setting = TestGame.window<WindowSetting>("WindowSetting");
			NGUI_buttonBase save = setting.selects[0].GetComponent<NGUI_buttonBase>();
			setting.change(save, 3032);
			settle(game, 0.5);
			// Saving with nothing changed sends no 1018.
			Assert.DoesNotContain(game.server.Requests, r => r.Port == 1018);
			// Toggling one switch with 75 makes the next save send 1018, and the error reply's
			// text shows in an alert.
			setting.change(setting.selects[0].GetComponent<NGUI_buttonBase>(), 75);
			setting.change(save, 3032);
			game.runUntil(() => alert() != null);
			Assert.Equal("save failed", alert().message.text);
		}
	}

	[Fact]
	public void screenLockChoiceSetsTheSleepTimeout()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			WindowGameSetting gameSetting = openGameSetting();
			gameSetting.change(gameSetting, 72);
			WindowSetting setting = TestGame.window<WindowSetting>("WindowSetting");
			NGUI_buttonBase pressed = setting.selects[0].GetComponent<NGUI_buttonBase>();
			// The game has already set NeverSleep before the settings are opened.
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			// Command 7013 opens the time panel, and 4022 confirms the choice and hides it again.
			setting.change(pressed, 7013);
			Assert.True(setting.timeGameobject.activeSelf);
			// the time panel's checkboxes are named by their minutes
			setting.timeTransform.Find("40").SendMessage("OnClick");
			setting.change(pressed, 4022);
			Assert.Equal(SleepTimeout.SystemSetting, Screen.sleepTimeout);
			Assert.False(setting.timeGameobject.activeSelf);
			setting.change(pressed, 7013);
			setting.timeTransform.Find("40").SendMessage("OnClick");
			// Clicking "40" and then "5" before confirming gives NeverSleep again.
			setting.timeTransform.Find("5").SendMessage("OnClick");
			setting.change(pressed, 4022);
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		}
	}

	// ---- Change avatar ----

	[Fact]
	public void choosingAnAvatarChangesTheHeadStyle()
	{
		using (TestGame game = new TestGame("reply 1003 2\nbool true")) {
			game.toCity();
			WindowGameSetting gameSetting = openGameSetting();
			// Command 3073 opens the avatar window; the ninth icon is hidden and the third shows
			// "icon_head_male3".
			gameSetting.change(gameSetting, 3073);
			WindowChangeAvatar avatar = TestGame.window<WindowChangeAvatar>("WindowChangeAvatar");
			Assert.Equal("icon_head_male1", avatar.icon.spriteName);
			Assert.Equal("icon_head_male3", avatar.icons[2].spriteName);
			Assert.False(avatar.icons[8].gameObject.activeSelf);
			// Command 3075 on an icon sends 1003/2 and, on the true reply, sets the style.
			avatar.change(avatar.icons[2].GetComponent<NGUI_buttonBase>(), 3075);
			game.runUntil(() => Player.self.Style == "icon_head_male3");
			Request sent = game.server.Requests.Single(r => r.Port == 1003 && r.Sub == 2);
			// The body begins with the sub 2 and then the short 15.
			Assert.Equal(new byte[] { 2, 0, 15 }, sent.Body.Take(3));
			// Command 3074 closes the avatar window.
			avatar.change(avatar, 3074);
			game.run(0.1f);
			Assert.Null(WindowManager.getWindow("WindowChangeAvatar"));
		}
	}

	// A player's head is its own style, or its sex's default without one, whoever the current player is.
	[Fact]
	public void aPlayersHeadIsItsOwn()
	{
		Player other = new Player();
		other.Style = "icon_head_male5";
		Assert.Equal("icon_head_male5", other.getHeadName());
		// A new player with no style gets "icon_head_female1".
		Assert.Equal("icon_head_female1", new Player().getHeadName());
	}

	[Theory]
	[InlineData("reply 1003 2\nbool false", null)]
	[InlineData("reply 1003 2\nerror 4 no such head", "no such head")]
	public void refusedAvatarKeepsTheOldStyle(string reply, string message)
	{
		using (TestGame game = new TestGame(reply)) {
			game.toCity();
			WindowGameSetting gameSetting = openGameSetting();
			gameSetting.change(gameSetting, 3073);
			WindowChangeAvatar avatar = TestGame.window<WindowChangeAvatar>("WindowChangeAvatar");
			// Here the fifth icon is chosen; a false reply leaves the style and shows no alert,
			// while an error reply puts its text in an alert.
			avatar.change(avatar.icons[4].GetComponent<NGUI_buttonBase>(), 3075);
			game.runUntil(() => game.server.Requests.Any(r => r.Port == 1003 && r.Sub == 2));
			settle(game);
			Assert.Equal("icon_head_male1", Player.self.Style);
			if (message == null) Assert.Null(alert());
			else Assert.Equal(message, alert().message.text);
		}
	}

	// ---- Background synchronisation ----

	[Fact]
	public void resourcesVigorAndClockAreResynchronised()
	{
		using (TestGame game = new TestGame()) {
			game.toCity();
			// Queued replies: 1002/5 gives money 4321 then iron, wood, leather and food 5 to 8,
			// 1003/1 gives ginger 42, and port 6 gives a millisecond time of 1900000000000, that
			// is second 1900000000.
			game.answer("reply 1002 5\nint 4321\nint 5\nint 6\nint 7\nint 8\nreply 1003 1\nint 42\nreply 6 *\nlong 1900000000000");
			int before = game.server.Requests.Count;
			// 20.5 game seconds pass the 20-second resync period, so the clock request goes out.
			game.run(20.5f);
			game.runUntil(() => Player.self.getGinger() == 42 && Player.self.getManorBases().getMoney() == 4321);
			// the clock is resynchronised every 20 s (TimeFixService) and takes the server's time
			game.runUntil(() => TimeKit.getSecondTime() >= 1900000000);
			// Up to 30 seconds of clock advance after the sync is allowed.
			Assert.InRange(TimeKit.getSecondTime(), 1900000000, 1900000000 + 30);
			ManorBases mb = Player.self.getManorBases();
			Assert.Equal(new[] { 5, 6, 7, 8 }, new[] { mb.getIron(), mb.getWood(), mb.getLeather(), mb.getFood() });
			// The HUD shows the money with a thousands separator, "4,321".
			Assert.Contains("4,321", TestGame.window<WindowUI>("WindowUI").moneyLabel.text);
			Assert.Contains(since(game, before), r => r.Port == 1002 && r.Sub == 5);
			Assert.Contains(since(game, before), r => r.Port == 1003 && r.Sub == 1);
		}
	}
}
