/*
 * Login window: after registering with the current scene, a change of type 0 opens loading at
 * once, subscribes to LoginManager, and starts login with plant 1, server 10007 and the typed user
 * ID.
 */
using UnityEngine;
using LitJson;

public class WindowLogin : NGUI_windowBase
{


    private int plantID = 0;

    private int serverID = 0;

    private string pid = null;

	private string userid = null;

    private string psd = null;
    
	private bool isbuttonDown = false;

	public UILabel userInput;

	public WindowLogin ()
	{


	}

	public override void init(){

		SceneManager.instance.getScene ().addListener (this);
	}

    public override void change(object source, int type)
    {
        if (type == 0){
            //连接socket
            WindowLoadingManager.ImmediatelyOpenLoading();

            LoginManager.instance.addListener(this);
            LoginManager.instance.login(1, 10007, getUserid());

        }
    }


    private string getUserid()
    {
        return userInput.text;
    }

    private string getPsd()
    {
        return userInput.text;
    }




    public override void OnDestroy(){
		base.OnDestroy ();
		// Unregisters from the scene it registered with in init.
		SceneManager.instance.getScene ().removeListener (this);
	}

}
