// The start scene as Unity would load it: the root object (tag "gameroot") with GameRoot and what its inspector
// fields name, the SDK bridge (AndroidSDKManager, which answers nothing off Android) and the UI camera
// (tag "uiCamera") that the windows look for. Its art (the loading
// screen, the font) is blank. Also the player's part of the start: the presses that the login
// windows wait for, delivered as the pressed buttons would deliver them.
using System.Collections.Generic;
using UnityEngine;

public static class StartScene
{
	static readonly HashSet<NGUI_windowBase> pressed = new HashSet<NGUI_windowBase>();

	public static GameRoot load()
	{
		pressed.Clear();
		GameObject rootObject = new GameObject("GameRoot");
		rootObject.SetActive(false);
		rootObject.tag = "gameroot";
		GameRoot root = rootObject.AddComponent<GameRoot>();
		rootObject.AddComponent<AndroidSDKManager>();
		root.mainFont = new Font();
		root.managerLoading = GameObject.Find("/UI Root/ManagerLoading").GetComponent<ManagerLoading>();
		GameObject camera = GameObject.Find("/UI Root/Camera");
		camera.tag = "uiCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		rootObject.SetActive(true);
		return root;
	}

	/// <summary>Presses, once each, start on the server list, login with the user's name and create with the role's name.</summary>
	public static void login(string user, string role)
	{
		NGUI_windowBase window = WindowManager.getWindow("WindowServerList");
		if (window != null && pressed.Add(window)) window.change(window, 3055);
		WindowLogin login = WindowManager.getWindow("WindowLogin") as WindowLogin;
		if (login != null && pressed.Add(login)) {
			login.userInput.text = user;
			login.change(login, 0);
		}
		WindowCreatRole create = WindowManager.getWindow("WindowCreatRole") as WindowCreatRole;
		if (create != null && pressed.Add(create)) {
			create.userNameInput.text = role;
			create.change(create, 9);
		}
	}
}
