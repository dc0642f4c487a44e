// The start scene as Unity would load it: the root object with GameRoot and what its inspector
// fields name, and the UI camera (tag "uiCamera") that the windows look for. Its art (the loading
// screen, the font) is blank.
using UnityEngine;

public static class StartScene
{
	public static GameRoot load()
	{
		GameObject rootObject = new GameObject("GameRoot");
		rootObject.SetActive(false);
		GameRoot root = rootObject.AddComponent<GameRoot>();
		root.mainFont = new Font();
		root.managerLoading = GameObject.Find("/UI Root/ManagerLoading").GetComponent<ManagerLoading>();
		GameObject camera = GameObject.Find("/UI Root/Camera");
		camera.tag = "uiCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		rootObject.SetActive(true);
		return root;
	}
}
