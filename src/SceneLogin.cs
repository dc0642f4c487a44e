/*
 * Login scene: after base setup, init opens the server-list window, and the background-music hook
 * is overridden to do nothing.
 */
using UnityEngine;

public class SceneLogin : SceneBase
{
	public SceneLogin(){

	}

	public override void init(){

		base.init ();

		WindowManager.openWindow ("WindowServerList");

    }

    protected override void initBGM() { }

	public override void OnDestroy ()
	{
		base.OnDestroy();
	}

	public override void change(object source, int type){
		base.change (source, type);
	}

   
}
