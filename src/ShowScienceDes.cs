/*
 * Drives the detail panel for one research effect of a technology building: its name and level,
 * its requirement rows, and either the research time or, while research runs, a countdown bar with
 * cancel and speed-up buttons. SetMode must be called first, because it caches the player, manor,
 * building type, index and effect sid, replaces the one-second timer and renders. Each tick
 * refreshes only the countdown, while update() re-renders everything. Starting research is
 * requested from the type-44 change notification, and the reply arrives in action, which re-reads
 * the queue and applies SetMode again.
 */
using System.Collections;
using UnityEngine;

public class ShowScienceDes : MonoBehaviour, IView, ActionListener, ChangeListener, TimerListener
{

    public IconGrid icon;
    public UILabel labelName;
    public UILabel labelTime;
    public UILabel labelDescribeNeed;
    public UILabel labelDescribe;
    public UILabel labelBarTime;
    public UISlider timeBar;
    public UISprite timeSprite;
    public WindowScience fawin;
    /// <summary>
    /// The requirement slots come in a fixed order: 0 is the required building level, 1 the
    /// required renown level, then 2 money, 3 iron, 4 wood, 5 leather and 6 food. boxHave holds the
    /// player's matching values.
    /// </summary>
    public int[] boxNeed = new int[7];
    public int[] boxHave = new int[7];
    public UITable contentXBOX2;
    public NGUI_buttonBase upgradeButton;
    public UIEventListener cancelButton;
    [HideInInspector]
    public WindowScience window;

    public UIEventListener addSpeedButton;
    /// <summary>
    /// Building type, slot index and effect sid are kept so a start request can look the building
    /// up again and address it in the request body.
    /// </summary>
    int buildType;
    int typeIndex;
    int effectSid;
    Player player;
    ManorBases manorBases;
    TechnologyBuild mode;
    ChangeAttributeEffect effect;
    TimerEvent timeEvent;
   
    public void update(){
		// Nothing is drawn until SetMode has supplied the building and the effect.
		if (mode== null || effect==null) {
			return ;
		}
		ShowUI ();
		UpdateTime ();

        // While a task for this effect is running, the countdown bar and the cancel and speed-up
        // buttons replace the static time and the upgrade button. SetMode repeats the same toggle.
        if (isUping() != null)
        {

            labelTime.gameObject.SetActive(false);
            timeSprite.gameObject.SetActive(false);
            NGUITools.SetActive(timeBar.gameObject, true);
            cancelButton.gameObject.SetActive(true);
            addSpeedButton.gameObject.SetActive(true);
            upgradeButton.gameObject.SetActive(false);
        }
        else
        {
            timeSprite.gameObject.SetActive(true);
            labelTime.gameObject.SetActive(true);
            NGUITools.SetActive(timeBar.gameObject, false);
            cancelButton.gameObject.SetActive(false);
            addSpeedButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(true);
        }
	
	}
		
	void OnDestroy(){
		// Unregisters the tick so the timer center stops calling into the destroyed panel.
		TimerCenter.timerCenter.removeEvent(timeEvent);
	}
	bool isLoadWindow;
	public void SetMode(TechnologyBuild _mode, ChangeAttributeEffect _effect)
	{

        // The click handlers are assigned rather than added, so repeated SetMode calls keep a
        // single handler per button.
        addSpeedButton.onClick = addSpeed;
        cancelButton.onClick = cancel;
		player = Player.self;
		manorBases = player.getManorBases ();
		mode = _mode;
		effect = _effect;
		buildType = Build.getBuildType (mode.getSid ());
		typeIndex = mode.getIndex ();
		effectSid = effect.getSid ();
		
		// Any earlier timer is removed before a new one is added, so calling SetMode again does
		// not leave two ticks updating the panel.
		if (timeEvent != null) TimerCenter.timerCenter.removeEvent (timeEvent);
		// This action name must match the check in onTimer.
		timeEvent = new TimerEvent (this, "ShowScienceDestimers", 1000L);
		TimerCenter.timerCenter.addEvent (timeEvent);
		ShowUI ();
		UpdateTime ();

        if (isUping() != null)
        {

            labelTime.gameObject.SetActive(false);
            timeSprite.gameObject.SetActive(false);
            NGUITools.SetActive(timeBar.gameObject, true);
            cancelButton.gameObject.SetActive(true);
            addSpeedButton.gameObject.SetActive(true);
            upgradeButton.gameObject.SetActive(false);
        }
        else
        {
            timeSprite.gameObject.SetActive(true);
            labelTime.gameObject.SetActive(true);
            NGUITools.SetActive(timeBar.gameObject, false);
            cancelButton.gameObject.SetActive(false);
            addSpeedButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(true);
        }
    }
	
	void UpdateTime()
    {
        if (isUping() != null)
        {
            int leaveTime = isUping().getLeaveTime();
            labelBarTime.text = DateKit.toString(leaveTime);
            // The bar shows the elapsed fraction of the full research time: with a produce time of
            // 600 and 150 seconds left it shows 1 - 150/600 = 0.75.
            timeBar.sliderValue = 1f - leaveTime * 1f / mode.getProduceTime(Player.self.getManorBases(), effect);
            if (leaveTime <= 0)
            {
                // When the countdown ends, the tick is removed and the panel falls back to the
                // full research time with the upgrade button.
                TimerCenter.timerCenter.removeEvent(timeEvent);
                labelTime.text = DateKit.toString(mode.getProduceTime(Player.self.getManorBases(), effect));
                NGUITools.SetActive(timeBar.gameObject, false);
                cancelButton.gameObject.SetActive(false);
                addSpeedButton.gameObject.SetActive(false);
                upgradeButton.gameObject.SetActive(true);

            }

        }
        else
        {
            // With no running task there is nothing to count down, so the tick is dropped; only
            // another SetMode call adds a new one.
            TimerCenter.timerCenter.removeEvent(timeEvent);
            timeSprite.gameObject.SetActive(true);
            labelTime.gameObject.SetActive(true);
            NGUITools.SetActive(timeBar.gameObject, false);
            cancelButton.gameObject.SetActive(false);
            addSpeedButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(true);
        }
    }

	public void onTimer(TimerEvent timerEvent) {
        if (timerEvent.getAction() == "ShowScienceDestimers")
        {
            UpdateTime();
			
		}
		 
	}

    /// <summary>
    /// Scans the building's queue for the first task whose effect sid matches this effect. It
    /// returns null when there is no such task, when that task's remaining time is zero or less, or
    /// when the effect's research time is zero or less. Callers therefore treat a finished task the
    /// same as no task.
    /// </summary>
    public TechnologyTask isUping() {
		TechnologyQueue queue = mode.getQueue ();
		TechnologyTask[] ts = queue.getTechnologyTask ();
		for (int i=0; i<ts.Length; i++) {
			int index = ts[i].getEffectSid();
			if (index == effect.getSid()) {
				if(ts[i].getLeaveTime()<=0||mode.getProduceTime(Player.self.getManorBases(), effect)<=0)
					return null;
				return ts[i];
			}
		}
		return null;
	
	}

    void ShowUI() {
	
		labelName.text = effect.getName() + "  Lv." + effect.getLevel();
		// The note picks one message. A building level below the effect's required build level
		// names that level. The second branch, tried only while the effect level indexes inside
		// BUILD_LEVEL_LIMITS, names the next building level. An effect level past the table shows
		// the error5 text; otherwise the note is empty.
		if (mode.getLevel() < TechnologyBuild.getEffectBuildLevel(effect.getSid()) )
			labelDescribeNeed.text = Translator.trans ("WindowScience6", StringKit.toLevel (TechnologyBuild.getEffectBuildLevel (effect.getSid ())));
		else if (effect.getLevel () < TechnologyBuild.BUILD_LEVEL_LIMITS.Length && effect.getLevel () > TechnologyBuild.BUILD_LEVEL_LIMITS[effect.getLevel()])
			labelDescribeNeed.text = Translator.trans ("WindowScience6", StringKit.toLevel (mode.getLevel () + 1));
		else if (effect.getLevel () >= TechnologyBuild.BUILD_LEVEL_LIMITS.Length)
			labelDescribeNeed.text = Translator.trans ("Science build add task error,error5");
		else {
			labelDescribeNeed.text = string.Empty;
		}
			
		labelTime.text = DateKit.toString (mode.getProduceTime (manorBases, effect));
		icon.spriteName = effect.getStyle();
		labelDescribe.text = effect.getDesc();
        // Old requirement rows are destroyed before new ones are created, so repeated ShowUI calls
        // do not stack rows.
        foreach (Transform t in contentXBOX2.transform)
        {
            Destroy(t.gameObject);
        }
		// costs[1] to costs[5] are read as money, iron, wood, leather and food; costs[0] is not
		// used here.
		int[] costs = effect.getProduceConsumes();
		int[][] levelCosts = mode.getUpLevelConsumes(); //图纸科研等级升级消耗
		boxNeed [0] = TechnologyBuild.getEffectBuildLevel(effectSid);
		boxHave [0] = mode.getLevel();
		// Past the end of the level table the renown need becomes 0, which skips that row below.
		boxNeed [1] = effect.getLevel() < TechnologyBuild.BUILD_LEVEL_LIMITS.Length ? TechnologyBuild.BUILD_LEVEL_LIMITS [effect.getLevel()] : 0;
		boxHave [1] = player.getRenownLevel();
		boxNeed [2] = costs [1];
		boxHave [2] = manorBases.getMoney();
		boxNeed [3] = costs [2];
		boxHave [3] = manorBases.getIron();
		boxNeed [4] = costs [3];
		boxHave [4] = manorBases.getWood();
		boxNeed [5] = costs [4];
		boxHave [5] = manorBases.getLeather();
		boxNeed [6] = costs [5];
		boxHave [6] = manorBases.getFood();

        for (int i = 0; i < 7; i++)
        {
            // Only non-zero needs get a row, so an effect that costs no iron, for example, shows
            // no iron row.
            if (boxNeed[i] != 0)
            {
                WindowBuildItem speed = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();
                speed.transform.parent = contentXBOX2.transform;
                speed.transform.localPosition = new Vector3(0, 0, -10);
                speed.transform.localScale = new Vector3(1, 1, 1);
                speed.name = i.ToString();
                // A row counts as met when the player's value is at least the need. For example,
                // needing 500 money while holding 480 hides the tick sprite and colours 480 red.
                bool isEnough = boxNeed[i] <= boxHave[i];

                if (!isEnough)
                {

                    speed.okSprite.alpha = 0;
                }
                else
                {

                    speed.okSprite.alpha = 1;
                }

                // The first two rows are levels and are formatted with StringKit.toLevel; the
                // resource rows below use intToThousand.
                if (i == 0)
                {
                    speed.kindLabel.text = Translator.trans("WindowScience1");
                    speed.needLabel.text = StringKit.toLevel(boxNeed[i]);
                    speed.haveLabel.text = ColorKit.setLabelColor(StringKit.toLevel(boxHave[i]), isEnough ? UILabelColor.Green : UILabelColor.Red);
                    speed.iconSprite.spriteName = "icon_ui_rank";
                }

                else if (i == 1)
                {
                    speed.kindLabel.text = Translator.trans("renown");
                    speed.needLabel.text = StringKit.toLevel(boxNeed[i]);
                    speed.haveLabel.text = ColorKit.setLabelColor(StringKit.toLevel(boxHave[i]), isEnough ? UILabelColor.Green : UILabelColor.Red);
                    speed.iconSprite.spriteName = "icon_ui_cd";
                }
                else if (i == 2)
                {
                    speed.kindLabel.text = Translator.trans("money");
                    speed.needLabel.text = StringKit.intToThousand(boxNeed[i]);
                    speed.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(boxHave[i]), isEnough ? UILabelColor.Green : UILabelColor.Red);
                    speed.iconSprite.spriteName = "icon_ui_money";
                }
                else if (i == 3)
                {
                    speed.kindLabel.text = Translator.trans("iron");
                    speed.needLabel.text = StringKit.intToThousand(boxNeed[i]);
                    speed.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(boxHave[i]), isEnough ? UILabelColor.Green : UILabelColor.Red);
                    speed.iconSprite.spriteName = "icon_ui_iron";
                }
                else if (i == 4)
                {
                    speed.kindLabel.text = Translator.trans("wood");
                    speed.needLabel.text = StringKit.intToThousand(boxNeed[i]);
                    speed.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(boxHave[i]), isEnough ? UILabelColor.Green : UILabelColor.Red);
                    speed.iconSprite.spriteName = "icon_ui_wood";
                }
                else if (i == 5)
                {
                    speed.kindLabel.text = Translator.trans("leather");
                    speed.needLabel.text = StringKit.intToThousand(boxNeed[i]);
                    speed.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(boxHave[i]), isEnough ? UILabelColor.Green : UILabelColor.Red);
                    speed.iconSprite.spriteName = "icon_ui_leather";
                }
                else if (i == 6)
                {
                    speed.kindLabel.text = Translator.trans("food");
                    speed.needLabel.text = StringKit.intToThousand(boxNeed[i]);
                    speed.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(boxHave[i]), isEnough ? UILabelColor.Green : UILabelColor.Red);
                    speed.iconSprite.spriteName = "icon_ui_food";
                }

            }
        }
		
		// Asks the table to lay out the newly added rows.
		contentXBOX2.repositionNow=true;

    }
	
	IEnumerator OpenLoad(float wtime)
	{
		yield return new WaitForSeconds (wtime);
        WindowManager.openWindow("WindowLoading");
	}

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "addTask")
        {
            if (actionEvent.isOK())
            {

				WindowLoadingManager.CloseLoading ();
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                // The reply starts with an unsigned status byte. A non-zero value is shown as an
                // error tip, but the rest of the buffer is still read as the queue and the panel
                // is refreshed either way.
                int c = data.readUnsignedByte();
                if (c != 0)
                {
                    Tips.show("@Science build add task error,error" + c);
                }
                mode.getQueue().bytesRead(data);
                // SetMode re-renders this panel and restarts its tick. The parent window then
                // takes the building and rebuilds its research list, and the box group is swapped
                // for the center group.
                SetMode(mode, effect);
                window.setMode(mode);
                window.initResearch();
                fawin.boxGroup.SetActive(false);
                fawin.centerGroup.SetActive(true);
                
            }
            else
            {
                // On failure the parameter carries the data access exception, which is logged and
                // passed to the shared network error handler.
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Science build add task error,message=" + e.Message, e);
                NetErrorManager.Instance.NetErrorPrograss(e);

            }
        }

    }
	
	
	public void change(object source, int type) {
        // Notification types: 43 stops the tick and leaves only the center group visible, 14 only
        // stops the tick, and 44 asks to start researching this effect.
        if (type == 43)
		{
			TimerCenter.timerCenter.removeEvent (timeEvent);
			fawin.leftGroup.SetActive(false);
			fawin.centerGroup.SetActive(true);
			fawin.rightGroup.SetActive(false);
            fawin.boxGroup.SetActive(false);
		}
		else if(type == 14)
			TimerCenter.timerCenter.removeEvent(timeEvent);
        else if (type == 44)
        {
            // The building is fetched again from the manor by type and index, so the check runs on
            // current data rather than on the instance cached in SetMode.
            manorBases = Player.self.getManorBases();
            mode = manorBases.getBuild(buildType,typeIndex) as TechnologyBuild;
            // A result of 0 means research may start. Any other value is shown as an error code in
            // a tip.
            int res = mode.checkProduce(buildType, typeIndex, manorBases, effectSid, player);
            
            if (res == 0)
            {
				WindowLoadingManager.OpenLoading();

                // The request body is the command byte, the building type byte, the slot index
                // byte and then the effect sid as a short. It is sent with code 1009 and answered
                // in action under "addTask".
                ByteBuffer data = new ByteBuffer();
                data.writeByte(QueueAccessPortDef.ADD_TECHNOLOGY);
                data.writeByte(buildType);
                data.writeByte(typeIndex);
                data.writeShort(effectSid);
                ActionEvent e = new ActionEvent(this, "addTask");
                DataAccessHandler.instance.access(TcpManager.connect, 1009, data, e);
                // The parent's research list is rebuilt right after sending, without waiting for
                // the reply.
                fawin.initResearch();

            }
            else
            {
                Tips.show("@Science build add task error,error" + res);

            }


        }
    }
    /// <summary>
    /// 加速
    /// </summary>
    /// <param name="o"></param>
    private void addSpeed(GameObject o) {
        
		int gold = Player.self.getGold();
		// The speed-up cost is read for the running task. If gold cannot cover it, the
		// gold-shortage dialog appears; otherwise a confirmation appears whose confirm button runs
		// Yesx.
		int needgold = mode.getClearCDCost((QueueTask)isUping());
		
		if (needgold > gold) {
			GoldLackKit.noGold("WindowMagicT10",needgold.ToString());
			return;
		}
		else
		Alert.show(Translator.trans("WindowMagicT9"), Translator.trans("WindowMagicT13",needgold.ToString())
	           ,Yesx,Translator.trans("WindowMagicT9"),Null,Translator.trans("WindowMagicT12"));
    }

    /// <summary>
    /// 取消
    /// </summary>
    /// <param name="o"></param>
    private void cancel(GameObject o)
    {
        Alert.show("@alert", "@WindowTaskcanclesuccess", YesFunction, "@ok", "@cancle");
    }

    void YesFunction()
    {
        // The running task is looked up again when the dialog is confirmed, since it may have
        // finished while the dialog was open; if it has, nothing happens.
        TechnologyTask task = isUping();
        if (task != null)
        {
            window.XButtonClick(task);

        }
    }
	void Yesx()
	{
        TechnologyTask task = isUping();
        if (task != null)
        {
            window.VButtonClick(task);

        }
	}
	
	/// <summary>
	/// Callback for the dialog's decline button; declining needs no action.
	/// </summary>
	void Null(){

    }


    /// <summary>
    /// The remaining overloads satisfy ChangeListener and ignore their notifications; only
    /// change(source, type) reacts.
    /// </summary>
    public void change(object source, int type, int value)
    {
    }

    public void change(object source, int type, int v1, int v2)
    {
    }

    public void change(object source, int type, int v1, int v2, int v3)
    {
    }

    public void change(object source, int type, int v1, long v2, int v3)
    {
    }

    public void change(object source, int type, object value)
    {
    }

    public void change(object source, int type, object v1, object v2)
    {
    }

    public void change(object source, int type, object v1, object v2, object v3)
    {
    }
}
