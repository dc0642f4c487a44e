/*
 * Bootstraps the game on its root object. Awake sets the static self, starts timers, resources,
 * audio and messaging, begins loading the main config and registers as the ConfigManager listener.
 * Startup then continues by callbacks: ConfigManager's type-1 change starts loading the language
 * file, and languageOK initialises Translator and TcpManager and sets isRunProcess. From then on
 * FixedUpdate advances the loading bar one step per fixed update until it reaches 99, then
 * switches to the login scene. FixedUpdate also ticks TimerCenter and TcpManager, handles Escape,
 * and reopens the challenge, arena or dragon panels after a battle. OnDestroy sends an exit
 * message and disposes the shared services.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class GameRoot : MonoBehaviour,ActionListener,ChangeListener
{


	/// <summary>
	/// Static handle to the instance, set first in Awake, for code that needs the root without
	/// holding a reference.
	/// </summary>
	public static GameRoot self;
	public Font mainFont;
	private string mainFileName = "config/main.xml";
    /// <summary>
    /// Text log of startup steps, appended to as loading proceeds.
    /// </summary>
    public List<String> list = new List<String>();
    public ManagerLoading managerLoading;
    /// <summary>
    /// Set in languageOK and cleared in sceneLogin. While it is true, every FixedUpdate adds one to
    /// the loading progress.
    /// </summary>
    private bool isRunProcess;
	[HideInInspector]public bool isOpenPowCamp;//是否打开了挑战面板
    [HideInInspector]public bool isOpenAthletics;//是否打开了竞技场面板
	[HideInInspector]public bool isOpenDragonTrial;//是否打开了飞龙活动面板

	private void Awake()
	{
		GameRoot.self = this;
        // Initialised with the fixed time step because TimerCenter.onTimer is called once per
        // FixedUpdate.
        TimerCenter.timerCenter.init(Time.fixedDeltaTime);//内置计时器

        if(managerLoading!=null)
        {
            managerLoading.initManagerLoading();
        }

		ResourceManager.init(this.gameObject);//资源管理
        // The listener is added before load so that the change callbacks fired while loading reach
        // this object. languageOK removes it once the language file arrives.
        ConfigManager.instance.addListener(this);
        ConfigManager.instance.load(this.mainFileName);//读取节点配置文件
        MessagePort.getInstance().initTimer();//通讯管理
        WindowLoadingManager.getInstance().initTimer();//读取进度条管理
        LoginManager.instance.gameRoot = this;//一些助手函数

        AudioManager.instance.init(this.gameObject);
        //添加格式化字体
        this.formatFontTexture();



        this.gameObject.AddComponent<APNSNotificationServices>();
        list.Add("start");
        Screen.sleepTimeout = SleepTimeout.NeverSleep;//屏幕长亮

	}


    static   List<String> lists = new  List<String>();
    public static bool MulitTouch = false;
    public static void showTips(string message)
    {
    }

    /// <summary>
    /// Pausing only calls the empty showTips. Resuming relinks the network unless no scene exists
    /// yet or the login scene is current.
    /// </summary>
    private void OnApplicationPause(bool ispause)
    {
        if (ispause)
        {
            pauseTime();
        }
        else
        {
            if(SceneManager.instance.getScene()!=null&&!SceneManager.instance.compareScene("SceneLogin"))
            {
                resumeList();
            }
        }
    }
    
    
    void pauseTime()
    {
        showTips("pauseTime");
    }

    void resumeList()
    {
        showTips("resumeList");
        NetErrorManager.Instance.reLink();
    }
	void FixedUpdate()
    {
        TimerCenter.timerCenter.onTimer();//内置计时器

        TcpManager.instance.onTimer();

        if(isRunProcess)
        {
            // Progress rises by one per fixed step from 2, the value languageOK leaves. On the
            // step that reaches 99, sceneLogin sets the bar to 100 and clears isRunProcess, which
            // stops this loop.
            ManagerLoading.self.timeManagerUpdate(++ManagerLoading.proccessValue);
            if(ManagerLoading.proccessValue==99)
            {
                sceneLogin();
            }
        }

        //监测安卓上的返回键
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Shows a confirm dialog on the frame Escape is detected. Confirming runs YesFun.
            Alert.show("@alert","@exit_game",YesFun,"@ok","@cancle");
        }

        // When the challenge panel was open before a battle, it is rebuilt only after the building
        // window exists again and the battle scene is no longer current. It uses the mode and
        // function index kept statically on WindowPowCamp, then clears both flags so this runs
        // once.
        if (isOpenPowCamp)
        {
            //进入战斗时候监测资源
            if (WindowPowCamp.isPowCampBattle && WindowManager.getWindow("WindowBuilding") != null && !SceneManager.instance.compareScene("SceneBattle"))
            {
                WindowPowCamp powCamp = WindowManager.openWindow("WindowPowCamp") as WindowPowCamp;
                powCamp.setMode(WindowPowCamp.mode);
                powCamp.setFunction(WindowPowCamp.functionIndex);
                WindowPowCamp.isPowCampBattle = false;
                isOpenPowCamp = false;
            }
			//重新打开飞龙面板
			if(WindowMagicDragon.isReOpen&&!SceneManager.instance.compareScene("SceneBattle")){
				WindowMagicDragon battle = WindowManager.openWindow("WindowMagicDragon",WindowManager.getWindow("WindowUI")) as WindowMagicDragon;
				battle.setSid(WindowMagicDragon.activeSid);
				WindowMagicDragon.isReOpen = false;
				isOpenPowCamp = false;
                WindowUI winui = WindowManager.getWindow("WindowUI") as WindowUI;
                if (winui!=null)
                {
                    StartCoroutine(winui.windowuiButtionGroup.getOpenGeneralActivityList(1.5f));
                }
				
			}
        }

        if (isOpenAthletics)
        {
            if (WindowAthletics.isOpenBattleAthletics && WindowManager.getWindow("WindowBuilding") != null && !SceneManager.instance.compareScene("SceneBattle"))
            {
                WindowAthletics athletics = WindowManager.openWindow("WindowAthletics") as WindowAthletics;
                athletics.setMode(WindowAthletics.mode);
                athletics.setFunction(WindowAthletics.functionIndex);
                WindowAthletics.isOpenBattleAthletics = false;
                isOpenAthletics = false;
            }
            
        }

		if (isOpenDragonTrial)
		{
			//进入战斗时候监测资源
			if (WindowDragonTrial.isOpenBattle && WindowManager.getWindow("WindowBuilding") != null && !SceneManager.instance.compareScene("SceneBattle"))
			{
				// The dragon trial opens as a child of the union window, which is itself opened
				// under WindowUI and then made active.
				WindowUnion opengroup = WindowManager.openWindow("WindowUnion",WindowManager.getWindow("WindowUI")) as WindowUnion;
				WindowDragonTrial openTrial =  WindowManager.openWindow("WindowDragonTrial",opengroup) as WindowDragonTrial;
				openTrial.setShow(WindowDragonTrial.INDEX);
				opengroup.gameObject.SetActive(true);
				isOpenDragonTrial = false;
				WindowDragonTrial.isOpenBattle = false;
			}
		}

	}
    /// <summary>
    /// 格式化字体，保证字体纹理里已经没有重复的字符
    /// </summary>
    public  void formatFontTexture()
    {
        // Clearing characterInfo and then requesting every character of the "4000" text asset
        // fills the font texture with that character set up front.
        TextAsset str = Resources.Load("4000") as TextAsset;
        mainFont.characterInfo = null;               //清空原来的信息
        mainFont.RequestCharactersInTexture(str.text);
    }

    void OnDestroy()
    {


        // The exit message goes out first, while TcpManager and MessagePort still exist; they are
        // disposed right after.
        sendExitMessage();

        //释放掉内置时间管理器
        TimerCenter.timerCenter.Dispose();
        TcpManager.instance.Dispose();
        QueueTaskManager.queueTaskManager.Dispose();
        MessagePort.getInstance().Dispose();

        TimeFixService.instance.dispose();

        ResoureAutoUpdate.instance.dispose();
    }


    private void YesFun()
    { 
        // Three exit steps run in order: Application.Quit, then killing the current process. The
        // Android activity's exit call is reached only if the process is still running after the
        // kill.
        Application.Quit();
        System.Diagnostics.Process.GetCurrentProcess().Kill();

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject aJO = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                aJO.Call("exit");
            }
        }
    }
    #region ChangeListener
    public void change(object source, int type)
    {
    }
    public void change(object source, int type, int value)
    {

    }

    public void change(object source, int type, int v1, int v2)
    {
        
    }

    public void change(object source, int type, int v1, int v2, int v3)
    {

    }

    public void change(object source, int type, int v1,long v2, int v3)
    {

    }

    public void change(object source, int type, object value)
    {
        if(source is ConfigManager)
        {
            // A type-1 change from ConfigManager starts loading the language file with languageOK
            // as its callback. Type 2 only logs the given string.
            if(type==1)
            {
                list.Add("load cn.txt");
                ResourceManager.instance.loadFileCN("config/language/cn.txt", languageOK);
            }else if(type==2)
            {
                list.Add(value as string);
            }

        }
    }

    public void change(object source, int type, object v1, object v2)
    {

    }

    public void change(object source, int type, object v1, object v2, object v3)
    {
    }
    #endregion
    private void languageOK(ActionEvent actionEvent)
    {
        
        string action = actionEvent.action as String;
        object source = actionEvent.source;
        if (action == "done" && source is TextAsset)
        {
            byte[] bytes = null;
            TextAsset textAsset = source as TextAsset;
            bytes = textAsset.bytes;
            
            ConfigManager.instance.removeListener(this);
            Translator.init(bytes);
            list.Add(("load cn.txt done2"));
            // Progress is set to 1 and then pre-incremented, so the bar shows 2 and FixedUpdate
            // continues counting from there.
            ManagerLoading.proccessValue = 1;
            ManagerLoading.self.timeManagerUpdate(++ManagerLoading.proccessValue);
            isRunProcess = true;
            TcpManager.instance.init(this.gameObject);
            list.Add("load cn.txt done3");

        }
        else if (action == "error")
        {
            list.Add(("load cn.txt" + action));
        }


    }

    /// <summary>
    /// Steps the progress 98 times starting from 1, with a pre-increment each step, so it ends at
    /// 99. Each step yields a very short wait.
    /// </summary>
    IEnumerator runSceneLogin()
    {
        ManagerLoading.proccessValue = 1;
        for (int i = 0; i < 98; i++)
        {
            Debug.Log("i="+i+" time="+Time.time);
            ManagerLoading.self.timeManagerUpdate(++ManagerLoading.proccessValue);
            yield return new WaitForSeconds(0.0001f);
        }
    }
    void sceneLogin()
    {
        //用于进度条完成
        isRunProcess = false;
        ManagerLoading.self.timeManagerUpdate(100);
        SceneManager.instance.InitScreenscreens();
        SceneManager.speedRun("SceneLogin");
    }

    private void sendExitMessage()
    {
        // Sent only while a connection exists: command 213 with an empty buffer.
        if(TcpManager.connect!=null)
        {
            ByteBuffer buff = new ByteBuffer();//条件数据
            ActionEvent act = new ActionEvent(this, "exit");
            DataAccessHandler.instance.access(TcpManager.connect, 213, buff, act);
        }
       
    }
    /// <summary>
    /// Waits the given number of seconds, then rebuilds the challenge panel if its battle flag is
    /// still set. Unlike FixedUpdate, it checks neither the scene nor the building window and does
    /// not clear isOpenPowCamp.
    /// </summary>
    public IEnumerator LoadPowCamp(float time)
    {
        yield return new WaitForSeconds(time);
        if (WindowPowCamp.isPowCampBattle)
        {
            WindowPowCamp powCamp = WindowManager.openWindow("WindowPowCamp") as WindowPowCamp;
            powCamp.setMode(WindowPowCamp.mode);
            powCamp.setFunction(WindowPowCamp.functionIndex);
            WindowPowCamp.isPowCampBattle = false;
        }
    }
    public void action(ActionEvent e)
    {
    }

}
