/*
 * Settings window whose toggles are bit flags in the player's system-switch value, with extra
 * entries for logout, sharing, a screen-sleep timer and a treasure window. init pairs each selects
 * row with a flag from STATES and shows the child that matches the flag's current state. A toggle
 * in change flips the flag locally and sets changed; only the save code (3032) sends every flag's
 * state to the server. Server replies return through action, keyed by the action string given to
 * each request: "saveSystemSetting" and "getsharenumber".
 */
using UnityEngine;
using System.Collections;

public class WindowSetting : NGUI_windowBase , ActionListener
{
    /// <summary>
    /// Row i pairs with STATES[i], so there can be at most seven rows, and each needs children
    /// named button_select1 and button_select2.
    /// </summary>
    public UnityEngine.GameObject[] selects;

    /// <summary>
    /// Set by any toggle and cleared by the save code, so a save with no toggle since the last one
    /// sends nothing.
    /// </summary>
    private bool changed = false;

    /// <summary>
    /// Each entry is a distinct power of two, giving one bit per row; change uses 32 for background
    /// music and 64 for sound effects.
    /// </summary>
    private static readonly int[] STATES = { 1, 2, 4, 8, 16, 32, 64 };

    /// <summary>
    /// Kept so the asynchronous share-code reply can share on the channel that was requested.
    /// </summary>
    private string messagetype;

    //时间设置
    public Transform timeTransform;
    public GameObject timeGameobject;

    /// <summary>
    /// Background music replayed when the music flag is switched back on.
    /// </summary>
    protected string bgAudioPath = "sounds/bg1";


    public WindowSetting() { }

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        Transform tempGameObject1 = null, tempGameObject2 = null;
        NGUI_buttonBase tempBase = null;

        int switchState = Player.self.getManorBases().getSystemSwitch();
        for (int i = 0; i < selects.Length; i++)
        {
            tempBase = selects[i].GetComponent<NGUI_buttonBase>();
            // Storing the flag on the button lets the toggle code read it back as btn.data.
            tempBase.data = STATES[i];
            tempGameObject1 = selects[i].transform.FindChild("button_select1");
            tempGameObject2 = selects[i].transform.FindChild("button_select2");
            bool state = SystemSwitchManager.checkSystemSwitch(switchState, STATES[i]);
            // button_select2 shows when checkSystemSwitch reports the flag on, and button_select1
            // when it is off.
            tempGameObject1.gameObject.SetActive(!state);
            tempGameObject2.gameObject.SetActive(state);
        }
    }

    protected override void begin()
    {
        base.begin();
    }
    public override void update()
    {
        base.update();
    }

    public override void close()
    {
        base.close();
    }


    public override void destroy()
    {
        base.destroy();
    }


    /// <summary>
    /// Teardown runs from login state, to the SDK session, to both TCP handles, then the scene
    /// changes, and only if SceneLogin is not already running.
    /// </summary>
    public void loginOut()
    {
        LoginManager.instance.dispose();
        AndroidSDKManager.current.loginout();
        TcpManager.instance.Dispose();
        TcpManager.connect.Dispose();
        if (!SceneManager.instance.compareScene("SceneLogin"))
        {
            SceneManager.run("SceneLogin");
        }
    }

    public override void change(System.Object source, int type)
    {
        // Events from any source other than a button are ignored.
        if (source is NGUI_buttonBase)
        {
            if (type == 73)
            {
                if (AndroidSDKManager.IS_RELEASE)
                {
                    AndroidSDKManager.current.enterSocial();
                }
            }
            else if (type == 74)
            {
                loginOut();
            }
            else if (type == 3032)
            {
                // The flag is reset whether or not a save was sent.
                if (changed)
                {
                    saveSystemSetting();
                }
                changed = false;
            }
            else if (type == 75)
            {
                changed = true;

                NGUI_buttonBase btn = source as NGUI_buttonBase;
                int switchType = (int)btn.data;
                ManorBases manorbases = Player.self.getManorBases();
                // state is the value before the flip; showing select1 when the old state was on
                // matches init's rule of select1 for off.
                bool state = SystemSwitchManager.checkSystemSwitch(manorbases.getSystemSwitch(), switchType);
                Log.info("manorbases.getSystemSwitch ()=" + manorbases.getSystemSwitch() + ",switchType=" + switchType);
                // Only the local value changes here; the server learns of it on the next save.
                SystemSwitchManager.setSystemSwitch(manorbases, switchType, !state);

                Transform button_select1 = btn.transform.FindChild("button_select1");
                Transform button_select2 = btn.transform.FindChild("button_select2");
                Log.info("obj.transform=" + btn.transform + ",state=" + state);
                button_select1.gameObject.SetActive(state);
                button_select2.gameObject.SetActive(!state);


                switch (switchType)
                {
                    // Flags 1 through 16 take effect only through the stored bit; this switch does
                    // nothing else for them.
                    case 1:
                        break;
                    case 2:
                        break;
                    case 4:
                        break;
                    case 8:
                        break;
                    case 16:
                        break;
                    case 32:
                        // The audio manager's own switch is inverted rather than read from the
                        // bit, so it matches the bit only while both started in step.
                        AudioManager.instance.audioSwitch = !AudioManager.instance.audioSwitch;
                        // PlayBgAudio starts music only when flag 32 is now on.
                        PlayBgAudio();
                        break;

                    case 64:
                        AudioManager.instance.audioEffectSwitch = !AudioManager.instance.audioEffectSwitch;
                        break;
                }
            }
			else if(type == 88)
			{
				messagetype="weixin";
                // A share code of 0 means none has been fetched yet; ShareInvit requests one, and
                // its reply then shares.
                if (Player.self.getShareCode() != 0)
                {
				   shareMessage(messagetype);
                }
				else
				{
					ShareInvit();
				}
			}
            else if (type == 7013)
            {
                timeGameobject.SetActive(true);
            }
            else if (type == 7012)
            {
                timeGameobject.SetActive(false);
            }
            else if (type == 4022)
            {
                // Each child is a checkbox named by a number; int.Parse needs that name to be
                // numeric, and checked children with numbers outside the switch are ignored.
                foreach (Transform t in timeTransform)
                {
                    UICheckbox getcheckbox = t.GetComponent<UICheckbox>();
                    if (getcheckbox.isChecked)
                    {
                        int time = int.Parse(t.name);
                        switch (time)
                        {
                            case 0:
                                // 0 keeps the screen awake, 40 hands control back to the system
                                // setting, and 5 to 30 go to the time-lock manager.
                                Screen.sleepTimeout = SleepTimeout.NeverSleep;
                                break;
                            case 5:
                                SceneManager.instance.timeLockManager.SetScreenLock(5);
                                break;
                            case 10:
                                SceneManager.instance.timeLockManager.SetScreenLock(10);
                                break;
                            case 15:
                                SceneManager.instance.timeLockManager.SetScreenLock(15);
                                break;
                            case 20:
                                SceneManager.instance.timeLockManager.SetScreenLock(20);
                                break;
                            case 25:
                                SceneManager.instance.timeLockManager.SetScreenLock(25);
                                break;
                            case 30:
                                SceneManager.instance.timeLockManager.SetScreenLock(30);
                                break;
                            case 40:
                                Screen.sleepTimeout = SleepTimeout.SystemSetting;
                                break;
                        }
                    }
                }
                timeGameobject.SetActive(false);
            }
            else if (type == 94)
            {
                WindowGetTreasure window = WindowManager.openWindow("WindowGetTreasure") as WindowGetTreasure;
            }
        }
    }

    private void shareMessage(string msgtype)
    {
        string skhare = Translator.trans("sharelanguage", Player.self.getShareCode().ToString(),CacheServerManager.getServerName());
        // The text comes from the "sharelanguage" template filled with the share code and the
        // current server name.
        AndroidSDKManager.current.share(msgtype, skhare, AndroidSDKManager.SHARE_ADDRESS);
    }

	private void ShareInvit(){
		WindowLoadingManager.OpenLoading ();
		// Request on port 1030 holds a single byte 1; the reply comes back to action as
		// "getsharenumber".
		ByteBuffer b = new ByteBuffer ();
		b.writeByte (1);
		ActionEvent callback = new ActionEvent (this, "getsharenumber");
		DataAccessHandler.instance.access (TcpManager.connect, 1030, b, callback);
	}

    private void PlayBgAudio()
    {
        int switchState = Player.self.getManorBases().getSystemSwitch();
        if (SystemSwitchManager.checkSystemSwitch(switchState, 32))
        {
            AudioManager.instance.playBGM(bgAudioPath);
        }
    }
    IEnumerator OpenLoad(float wtime)
    {
        yield return new WaitForSeconds(wtime);
        WindowManager.openWindow("WindowLoading");
    }

    /// <summary>
    /// Payload: byte 1, byte row count, then for each row the int flag and its bool state; with
    /// seven rows that is 1, 7, then seven pairs. Every flag is sent, not just the toggled ones.
    /// </summary>
    private void saveSystemSetting()
    {
        Log.debug("saveSystemSetting the len is : " + selects.Length);
        // action closes this loading overlay on both success and failure.
        WindowLoadingManager.OpenLoading();
        int switchState = Player.self.getManorBases().getSystemSwitch();
        ByteBuffer buffer = new ByteBuffer();
        buffer.writeByte(1);
        buffer.writeByte(selects.Length);
        for (int i = 0; i < selects.Length; i++)
        {
            bool state = SystemSwitchManager.checkSystemSwitch(switchState, STATES[i]);
            buffer.writeInt(STATES[i]);
            buffer.writeBoolean(state);
            Log.debug("STATES is : " + STATES[i] + "," + state);
        }
        ActionEvent callback = new ActionEvent(this, "saveSystemSetting");
        DataAccessHandler.instance.access(TcpManager.connect, 1018, buffer, callback);
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;

        if (action == "saveSystemSetting")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
            }
            else
            {
                WindowLoadingManager.CloseLoading();
                // On failure the parameter carries a DataAccessException whose message is logged
                // and shown in an alert.
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("saveSystemSetting error" + e.Message, e);
                Alert.show("@alert", e.Message);
            }
        }


		if (action == "getsharenumber")
		{
			if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				ByteBuffer buffers = (ByteBuffer)actionEvent.parameter;
				// The reply holds one long; it is stored on the player and then shared on the
				// channel remembered in messagetype.
				long sharenumber=buffers.readLong();
				Player.self.setShareCode(sharenumber);
				shareMessage(messagetype);
				Debug.Log ("it is open windowsettin2"+sharenumber);
			}
			else
			{
				WindowLoadingManager.CloseLoading();
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Log.error("saveSystemSetting error" + e.Message, e);
				Alert.show("@alert", e.Message);
			}		
		}


    }


}
