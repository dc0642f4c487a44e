// The start: what the Unity engine does with the start scene, and no more. It makes the scene's
// root object with GameRoot (the loading screen and the font are the scene's art: blank objects),
// then runs frames in real time until the game quits or the time given runs out. As the player, it
// presses through the login windows with the user name given.
using System;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0]) : 60f;
		string user = args.Length > 1 ? args[1] : "tester";
		GameRoot root = StartScene.load();
		DateTime last = DateTime.Now;
		for (float run = 0; run < seconds && !Engine.quit; ) {
			Thread.Sleep(20);
			DateTime now = DateTime.Now;
			float step = (float)(now - last).TotalSeconds;
			last = now;
			run += step;
			Engine.Tick(step);
			StartScene.login(user, "Tester");
		}
		Debug.Log("scene: " + SceneManager.instance.currentSceneName);
		return 0;
	}
}
