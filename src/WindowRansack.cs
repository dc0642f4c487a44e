/*
 * Closes this window when the scene it listens to raises type 12, and stops listening when
 * destroyed.
 */
using UnityEngine;

public class WindowRansack : NGUI_windowBase {

	
	
    //-------------------- override ---------------------
	public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
	}
	public override void change(object source,int type){
		base.change(source,type);
        if (type == 12)
        {
            WindowManager.closeWindow(name);
        }
	}
    public override void OnDestroy()
    {
        SceneManager.instance.getScene().removeListener(this);
    }
}
