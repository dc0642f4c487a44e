/*
 * Shows one shared modal confirm dialog and routes its button presses back to the callers'
 * delegates. Each static show overload stores the yes/no delegates in static fields, sets a
 * bitmask (1 keeps yes, 2 keeps no), opens the "Alert" window through WindowManager and fills its
 * labels and button layout. Once init has registered the window with the current scene, an OK or
 * Cancel press arrives as change(), which goes through closeAlert to waitClose. waitClose closes
 * the window, runs the chosen delegate and then drops whichever delegates the mask no longer
 * keeps. The two known error messages are skipped while judge reports them as already shown.
 */
using UnityEngine;

public class Alert : NGUI_windowBase {


	public delegate void YesFun();
	public delegate void NoFun();

	public static UnityEngine.Transform parent;
	public UILabel title;
	public UILabel message;
	public GameObject yesButton;
	public GameObject noButton;

	public UILabel yesLabel;

	public UILabel noLabel;
	public static bool enable = true;
	public const string ALERT = "@alert", OK = "@ok", CANCLE = "@cancle";
	/// <summary>
	/// Bitmask that waitClose reads after a callback has run: bit 1 keeps yesFun and bit 2 keeps
	/// noFun. show sets it to 3, 1 or 0.
	/// </summary>
	private static int callBackEnable = 0;
	public float x1;
	public float x2;
	public float y;
	public float z;
	public string defaultYesString = "@ok";
	public string defaultNoString = "@cancle";
	/// <summary>
	/// Shared by every show overload to hold back repeats of the err2/err3 messages; it is cleared
	/// each time a yes or no delegate actually runs.
	/// </summary>
	private static JudgeKit judge = new JudgeKit();

    private static YesFun yesFun = null;
    private static NoFun noFun = null;

    /// <summary>
    /// The scene listener is added before base.init, so button commands reach change() on this
    /// window.
    /// </summary>
    public override void init()
    {
        SceneManager.instance.getScene().addListener(this);
        base.init();
    }


    /// <summary>
    /// Two-button form with caller-supplied captions; the yes button goes to x1 and the no button
    /// to x2, both at depth z.
    /// </summary>
    public static void show(string title, string message, YesFun yesFun, string yesString, NoFun noFun, string noString)
    {
    	
    	if(!enable)
        {
        	return ;
        }
        
        // Returns early, with no window and no stored callbacks, if this message is one of the two
        // known errors and judge.getJudge reports it as already shown. Every overload repeats this
        // check.
        if(message.Equals(DataAccessHandler.err2))
        {
        	if(judge.getJudge(DataAccessHandler.err2)){
        		return;
        	}
        }
        if(message.Equals(DataAccessHandler.err3))
        {
        	if(judge.getJudge(DataAccessHandler.err3)){
        		return;
        	}
        }
        
        
        // The delegates live in static fields rather than on the window, so a later show call
        // replaces them even if the earlier dialog was never answered.
        Alert.yesFun = new Alert.YesFun(yesFun);
        Alert.noFun = new Alert.NoFun(noFun);
        // 3 sets both bits, which marks both delegates to be kept.
        callBackEnable = 3;
        Alert window = WindowManager.openWindow("Alert") as Alert;
        window.title.text = title;
        window.message.text = message;
        window.noButton.gameObject.SetActive(true);
        
        window.yesButton.transform.localPosition = new Vector3(window.x1, window.yesButton.transform.localPosition.y, window.z);
        window.noButton.transform.localPosition = new Vector3(window.x2, window.noButton.transform.localPosition.y, window.z);
        
        window.yesLabel.text = yesString;
        window.noLabel.text = noString;
    }

    /// <summary>
    /// Two buttons are shown, but a press on no only closes the window, because noFun is null and
    /// the mask is 1.
    /// </summary>
    public static void show(string title, string message, YesFun yesFun, string yesString, string noString)
    {
    	if(!enable)
        {
        	return ;
        }
        if(message.Equals(DataAccessHandler.err2))
        {
        	if(judge.getJudge(DataAccessHandler.err2)){
        		return;
        	}
        }
        if(message.Equals(DataAccessHandler.err3))
        {
        	if(judge.getJudge(DataAccessHandler.err3)){
        		return;
        	}
        }
        Alert.yesFun = new Alert.YesFun(yesFun);
        Alert.noFun = null;
        callBackEnable = 1;
        Alert window = WindowManager.openWindow("Alert") as Alert;
        window.title.text = title;
        window.message.text = message;
        window.noButton.gameObject.SetActive(true);
        
        window.yesButton.transform.localPosition = new Vector3(window.x1, window.yesButton.transform.localPosition.y, window.z);
        window.noButton.transform.localPosition = new Vector3(window.x2, window.noButton.transform.localPosition.y, window.z);
        
        
        window.yesLabel.text = yesString;
        window.noLabel.text = noString;
    }

    public static void show(string title, string message, YesFun yesFun, NoFun noFun)
    {
    	if(!enable)
        {
        	return ;
        }
        if(message.Equals(DataAccessHandler.err2))
        {
        	if(judge.getJudge(DataAccessHandler.err2)){
        		return;
        	}
        }
        if(message.Equals(DataAccessHandler.err3))
        {
        	if(judge.getJudge(DataAccessHandler.err3)){
        		return;
        	}
        }
        Alert.yesFun = new Alert.YesFun(yesFun);
        Alert.noFun = new Alert.NoFun(noFun);
        callBackEnable = 3;
        Alert window = WindowManager.openWindow("Alert") as Alert;
        window.title.text = title;
        window.message.text = message;
        window.noButton.gameObject.SetActive(true);
        
        window.yesButton.transform.localPosition = new Vector3(window.x1, window.yesButton.transform.localPosition.y, window.z);
        window.noButton.transform.localPosition = new Vector3(window.x2, window.noButton.transform.localPosition.y, window.z);
        
        // Without caption arguments the labels fall back to the inspector defaults.
        window.yesLabel.text = window.defaultYesString;
        window.noLabel.text = window.defaultNoString;
    }

    public static void show(string title, string message, YesFun yesFun, string yesString)
    {
    	if(!enable)
        {
        	return ;
        }
        if(message.Equals(DataAccessHandler.err2))
        {
        	if(judge.getJudge(DataAccessHandler.err2)){
        		return;
        	}
        }
        if(message.Equals(DataAccessHandler.err3))
        {
        	if(judge.getJudge(DataAccessHandler.err3)){
        		return;
        	}
        }
        Alert.yesFun = new Alert.YesFun(yesFun);
        Alert.noFun = null;
        callBackEnable = 1;
        Alert window = WindowManager.openWindow("Alert") as Alert;
        window.title.text = title;
        window.message.text = message;
        // Single-button form: the no button is hidden and yes is centred at x 0. The no caption is
        // still reset so the next two-button use starts from the default.
        window.noButton.gameObject.SetActive(false);
        
        window.yesButton.transform.localPosition = new Vector3(0, window.yesButton.transform.localPosition.y, window.z);
        
        window.yesLabel.text = yesString;
        window.noLabel.text = window.defaultNoString;
    }

    public static void show(string title, string message, YesFun yesFun)
    {
    	if(!enable)
        {
        	return ;
        }
        if(message.Equals(DataAccessHandler.err2))
        {
        	if(judge.getJudge(DataAccessHandler.err2)){
        		return;
        	}
        }
        if(message.Equals(DataAccessHandler.err3))
        {
        	if(judge.getJudge(DataAccessHandler.err3)){
        		return;
        	}
        }
        Alert.yesFun = new Alert.YesFun(yesFun);
        Alert.noFun = null;
        callBackEnable = 1;
        Alert window = WindowManager.openWindow("Alert") as Alert;
        window.title.text = title;
        window.message.text = message;
        window.noButton.gameObject.SetActive(false);
        window.yesButton.transform.localPosition = new Vector3(0, window.yesButton.transform.localPosition.y, window.z);
        
        window.yesLabel.text = window.defaultYesString;
        window.noLabel.text = window.defaultNoString;
    }

    /// <summary>
    /// Information-only dialog: no delegates are stored and the mask is 0, so closing it runs
    /// nothing.
    /// </summary>
    public static void show(string title, string message)
    {
    	if(!enable)
        {
        	return ;
        }

        if(message.Equals(DataAccessHandler.err2))
        {
        	if(judge.getJudge(DataAccessHandler.err2)){
        		return;
        	}
        }
        if(message.Equals(DataAccessHandler.err3))
        {
        	if(judge.getJudge(DataAccessHandler.err3)){
        		return;
        	}
        }

        Alert.yesFun = null;
        Alert.noFun = null;
        callBackEnable = 0;
        Alert window = WindowManager.openWindow("Alert") as Alert;
        window.title.text = title;
        window.message.text = message;
        window.noButton.gameObject.SetActive(false);
        window.yesButton.transform.localPosition = new Vector3(0, window.yesButton.transform.localPosition.y, window.z);
        
        window.yesLabel.text = window.defaultYesString;
        window.noLabel.text = window.defaultNoString;
        
    }




    /// <summary>
    /// Removes any running TweenPosition and moves the object to x 0, y 0 (z unchanged) so the
    /// scale tween starts from the centre.
    /// </summary>
    public static void playScale(GameObject obj)
    {
        if (obj.GetComponent<TweenPosition>() != null)
        {
            GameObject.DestroyImmediate(obj.GetComponent<TweenPosition>());
        }
        obj.transform.localPosition = new Vector3(0, 0, obj.transform.localPosition.z);

        if (obj == null)
        {
            return;
        }
        WindowManager.PlayTweenScale(obj);

    }
    //点击按钮
    public void closeAlert(GameObject obj,int callBackEnable, bool isNo)
    {
        if (obj == null)
        {
            return;
        }
        waitClose(callBackEnable, isNo);
    }

    /// <summary>
    /// The window is closed before the delegate runs, so a delegate may call show again. That call
    /// rewrites yesFun, noFun and the mask, and the checks below then keep the new delegates. With
    /// the mask still 0, as change leaves it, both are dropped.
    /// </summary>
    public void waitClose(int callBackEnable,bool isno)
    {
        WindowManager.closeWindow("Alert", false);
        if(!isno)
        {
        	if(yesFun != null)
	        {
	            yesFun();
	            judge.clearKit();
	        }

            // The static mask is read here, not the parameter. Example: the delegate calls
            // show(title, msg, f), which sets the mask to 1; bit 1 is set, so f survives while
            // noFun is nulled.
            if((Alert.callBackEnable&1) == 0)
	        {
                yesFun = null;
	        }
            if((Alert.callBackEnable&2) == 0)
	        {
	            noFun = null;
	        }
        }else {
        	if( noFun != null)
            {
            	noFun();
	            judge.clearKit();
            }
            if((Alert.callBackEnable&1) == 0)
	        {
	            yesFun = null;
	        }
            if((Alert.callBackEnable&2) == 0)
	        {
	            noFun = null;
	        }
        }
        
    }

    /// <summary>
    /// Resets the mask so a destroyed window leaves no delegates marked to be kept.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        callBackEnable = 0;
    }

    public override void change(object source, int type)
    {
        // Both branches clear the mask first, so after the press both stored delegates are
        // released unless the delegate itself opens a new alert.
        if (type == (int)ButtonCommand.CMD_ALERT_OK)
        {
            callBackEnable = 0;
            closeAlert(WindowManager.getWindow("Alert").gameObject,callBackEnable,false);
        }
        else if (type == (int)ButtonCommand.CMD_ALERT_CANCEL)
        {
            callBackEnable = 0;
            closeAlert(WindowManager.getWindow("Alert").gameObject,callBackEnable,true);
        }
    }


}
