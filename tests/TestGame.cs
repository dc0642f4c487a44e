// Drives the joined game as DESIGN.md says: the game-server stand-in in-process with the test's own
// book, GameRoot's start through the engine stand-in's frame call, windows and buttons as the player
// would press them.
using System;
using System.IO;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestGame : IDisposable
{
	/// <summary>The default book, its time sync answering the tests' clock: the fixed moment their times are
	/// given in (the stand-in answers with its current time).</summary>
	public static readonly string DefaultBook = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "default.book"))
		.Replace("reply 6 *\nlong now", "reply 6 *\nlong 1765000000000");

	public readonly GameServer.Server server;
	public GameRoot root;
	/// <summary>Parts of the Error lines that the test expects in the game's log (the texts of its book's
	/// error replies, and what it adds); any other Error fails it.</summary>
	public readonly System.Collections.Generic.List<string> expectedErrors = new System.Collections.Generic.List<string>();

	/// <summary>The default book, with the keys that `answers` names replaced by its replies.</summary>
	public TestGame(string answers = "")
	{
		Engine.Reset();
		Engine.echo = false;
		// A new process starts with no request waiting; the last test may have left one (the game's static).
		WindowLoadingManager.CloseLoading();
		// Nor an idle span (TimeKit.IDLE_TIME, the next-scene button's): the last test's ends on its own
		// clock, which each test's fixed clock starts before.
		typeof(TimeKit).GetField("idleEnd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0L);
		server = new GameServer.Server(DefaultBook).Start(0, 0);
		answer(answers);
		SceneLoginPortDef.SOCKET_PROT = server.TcpPort;
		SceneLoginPortDef.CERTIFY_PORT = server.HttpPort;
		root = StartScene.load();
	}

	public void answer(string answers)
	{
		Book own = Book.Parse(answers);
		foreach (var pair in own.Replies) {
			server.Book.Replies[pair.Key] = pair.Value;
			foreach (Reply reply in pair.Value) if (reply.IsError) expectedErrors.Add(reply.ErrorText);
		}
		server.Book.Pushes.AddRange(own.Pushes);
	}

	/// <summary>The default book's 212 "load" reply (the player), with the given (old, new) text pairs swapped.</summary>
	public static string load(params string[] fromTo)
	{
		string book = DefaultBook;
		int start = book.IndexOf("reply 212 *");
		int end = book.IndexOf("# 6 \"timeFix\"");
		string block = book.Substring(start, end - start);
		for (int i = 0; i < fromTo.Length; i += 2) {
			int at = block.IndexOf(fromTo[i]);
			Assert.True(at >= 0, "not in the 212 reply: " + fromTo[i]);
			block = block.Substring(0, at) + fromTo[i + 1] + block.Substring(at + fromTo[i].Length);
		}
		return block;
	}

	/// <summary>Runs frames of 20 ms until the condition holds; network replies come in real time.</summary>
	public void runUntil(Func<bool> done, float seconds = 30)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!done()) {
			if (DateTime.Now > end) throw new TimeoutException("not reached; log:\n" + string.Join("\n", Engine.log.FindAll(l => !l.Contains("success. ["))));
			Engine.Tick(0.02f);
			Thread.Sleep(1);
		}
	}

	public void run(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.02f) Engine.Tick(0.02f);
	}

	public static T window<T>(string name) where T : NGUI_windowBase
	{
		return WindowManager.getWindow(name) as T;
	}

	/// <summary>The start job: loading, server list, test login as a new account, role creation, the city.</summary>
	public void toCity(string user = "tester", string role = "Tester")
	{
		runUntil(() => {
			StartScene.login(user, role);
			return SceneManager.instance.getScene() != null && SceneManager.instance.compareScene("SceneCity") && WindowManager.getWindow("WindowUI") != null;
		});
	}

	public void Dispose()
	{
		File.WriteAllLines(Path.Combine(Path.GetTempPath(), "game-test.log"), Engine.log);
		server.Dispose();
		TcpManager.instance.Dispose();
		string error = Engine.log.Find(l => l.StartsWith("Error") && !expectedErrors.Exists(l.Contains));
		if (error != null) throw new Xunit.Sdk.XunitException("the game's log holds an error:\n" + error);
	}
}
