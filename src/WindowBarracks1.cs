/*
 * Drives a barracks window: it shows the building's level and upgrade requirements, runs the
 * build, upgrade, speed-up and cancel flow, and lists the soldiers that can be recruited or
 * trained along with the running and waiting recruit tasks. init registers listeners and a
 * one-second tick, and setMode binds the building, loads its level-up task and draws everything.
 * Button presses and queue notifications arrive in change by numeric type. Requests go out through
 * DataAccessHandler tagged with an action name, and action applies each reply to the local model
 * and redraws by that name. The need/have arrays filled by initXBOX, and openSoSid/numNeed set
 * when a soldier box is used, carry state between the draw, the request and the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowBarracks1 : NGUI_windowBase, ActionListener, ChangeListener, TimerListener
{
	/// <summary>
	/// The barracks being shown. Several methods refetch it from the player's manor by build type
	/// and fixedIndex so it points at the current model object.
	/// </summary>
	private Barracks mode;

	/// <summary>
	/// One-second tick named "timer" that drives the upgrade countdown. It is removed once no
	/// upgrade is running and recreated when one starts or the build queue changes.
	/// </summary>
	private TimerEvent timeEvent;

	/// <summary>
	/// The barracks' running level-up task, or null when no upgrade is in progress.
	/// </summary>
	private BuildLevelUpTask levelUpTask;

	public UILabel labelBuildNameLv;

	public UILabel labelBuildSM;

	public UILabel labelBuildTime;

	public UILabel labelUpTime;

	public NGUI_buttonBase buttonUpgrade;

	public NGUI_buttonBase buttonSpeedUpgrade;

	public NGUI_buttonBase buttonAdd;

	public NGUI_buttonBase buttonEsc;

	public UISlider timeBar;

	public UISprite icoTime;

	public GameObject leftGroup;

	public GameObject centerGroup;

	public GameObject centerGroup_1;

	public GameObject rightGroup;

	public GameObject centerTap;

	public GameObject rightTap;

	public GameObject centerTap_1;

	public UIGrid contentResearch;

	public UIGrid contentTraining;

	public UITable contentResearching;

	public UITable contentXBOX;

	public NGUI_TapContentBase taps;

	public bool isStartSelectArea;

	public bool isFourSelectArea;

	public GameObject guideTarget;

	public GameObject guideCloseButton;

	public GameObject guideTimeTarget;

	public GameObject guideAddButton;

	public GameObject guideGroupButton;

	public Transform dialogHook;

	public Transform traindialogHook;

	[HideInInspector]
	public int[] need = new int[6];

	[HideInInspector]
	public int[] have = new int[6];

	[HideInInspector]
	public int fixedIndex;

	[HideInInspector]
	private int toUpdateUI;

	/// <summary>
	/// Tasks taken from the reply of a remove request so that their sid can be removed from the
	/// local model.
	/// </summary>
	private SoldierTask staskclose1;

	private SoldierTrainTask staskclose2;

	/// <summary>
	/// While set, FixedUpdate closes "WindowLoading" as soon as that window exists, then clears the
	/// flag.
	/// </summary>
	private bool isLoadWindow;

	[HideInInspector]
	public int numNeed;

	/// <summary>
	/// Soldier detail box opened by OnSubItemPop and destroyed by OnSubItemPush.
	/// </summary>
	private GameObject curOpen;

	/// <summary>
	/// Sid of the soldier whose detail box was last opened. It is written as a short in the add
	/// request and reused when the cost is deducted on reply.
	/// </summary>
	private int openSoSid;

	/// <summary>
	/// Creates the 1000 ms tick and registers with QueueTaskManager so that change receives barrack
	/// and build queue notifications. destroy removes both of these.
	/// </summary>
	public override void init()
	{
		base.init();
		SceneManager.instance.getScene().addListener(this);
		timeEvent = new TimerEvent(this, "timer", 1000L);
		TimerCenter.timerCenter.addEvent(timeEvent);
		QueueTaskManager.addChangeListener(this);
	}

	/// <summary>
	/// The cast gives null for a build that is not a Barracks, and showUI would then fail on it, so
	/// callers must pass a barracks. mode must be set before showUI runs.
	/// </summary>
	public void setMode(Build build)
	{
		mode = build as Barracks;
		fixedIndex = build.getIndex();
		getNewBuildMSG();
		showUI();
		// The optional state-motion component is handed the barracks' soldier queue.
		BuildStateMotion component = GetComponent<BuildStateMotion>();
		if (component != null)
		{
			component.SetWaitQueue(mode.getQueue());
		}
	}

	public void onTimer(TimerEvent timerEvent)
	{
		// Only the event created as "timer" advances the countdown.
		if (timerEvent.getAction() == "timer")
		{
			isUpgradeing();
		}
	}

	/// <summary>
	/// Refetches the barracks by type and index so that a replaced model object is picked up, then
	/// reloads the level-up task and redraws.
	/// </summary>
	public override void update()
	{
		base.update();
		QueueTaskManager.addChangeListener(this);
		if (Player.self != null && Player.self.getManorBases() != null)
		{
			mode = Player.self.getManorBases().getBuild(Build.getBuildType(mode), fixedIndex) as Barracks;
		}
		getNewBuildMSG();
		showUI();
	}

	/// <summary>
	/// Flags set elsewhere are consumed here, one per physics step. Each one starts its guide
	/// coroutine and is cleared, so the coroutine starts once per setting.
	/// </summary>
	private void FixedUpdate()
	{
		if (isStartSelectArea)
		{
			StartCoroutine(StartBeginner(5f));
			isStartSelectArea = false;
		}
		if (isFourSelectArea)
		{
			StartCoroutine(StartChangeGuide(0.1f));
			isFourSelectArea = false;
		}
		if (isLoadWindow && WindowManager.getWindow("WindowLoading") != null)
		{
			WindowManager.closeWindow("WindowLoading");
			isLoadWindow = false;
		}
	}

	public override void destroy()
	{
		base.destroy();
		QueueTaskManager.removeChangeListener(this);
		TimerCenter.timerCenter.removeEvent(timeEvent);
	}

	public void showUI()
	{
		// Header line is the building name followed by its formatted level. The static time label
		// shows the full upgrade duration.
		labelBuildNameLv.text = mode.getName() + " " + StringKit.toLevel(mode.getLevel());
		labelBuildSM.text = Translator.trans("WindowBarrack1");
		labelBuildTime.text = DateKit.toString(mode.getUpLevelTime());
		initXBOX();
		// Draws the idle button layout first. isUpgradeing then switches to the upgrading layout
		// if a task still has time left.
		changeUpType(1);
		isUpgradeing();
	}

	/// <summary>
	/// Only updates levelUpTask when player data is available, and otherwise keeps the previous
	/// value. The cast yields null when the queue has no level-up task for this barracks' sid, type
	/// and index.
	/// </summary>
	public void getNewBuildMSG()
	{
		if (Player.self != null && Player.self.getManorBases() != null)
		{
			ManorBases manorBases = Player.self.getManorBases();
			BuildQueue buildQueue = manorBases.getBuildQueue();
			levelUpTask = buildQueue.getTypeTask(mode.getSid(), Build.getBuildType(mode.getSid()), mode.getIndex(), QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
		}
	}

	/// <summary>
	/// The progress bar is the elapsed fraction of the full upgrade time. With an upgrade time of
	/// 600 and 150 left, the value is 1 - 150/600 = 0.75.
	/// </summary>
	public void isUpgradeing()
	{
		getNewBuildMSG();
		if (levelUpTask != null)
		{
			int leaveTime = levelUpTask.getLeaveTime();
			labelUpTime.text = DateKit.toString(leaveTime);
			timeBar.sliderValue = 1f - (float)leaveTime * 1f / (float)mode.getUpLevelTime();
			// When the countdown reaches zero, or when there is no task, only the tick stops. The
			// layout returns to idle the next time showUI runs.
			if (leaveTime <= 0)
			{
				TimerCenter.timerCenter.removeEvent(timeEvent);
			}
			else
			{
				changeUpType(2);
			}
		}
		else
		{
			TimerCenter.timerCenter.removeEvent(timeEvent);
		}
	}

	/// <summary>
	/// Rebuilds the requirement rows. Unity's Destroy is deferred to the end of the frame, so the
	/// old rows still exist while the new ones are added, and repositioning is requested at the
	/// end.
	/// </summary>
	public void initXBOX()
	{
		foreach (Transform item in contentXBOX.transform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		// The consume table is indexed by the current level. Its columns are mapped out of order:
		// 1 is money, 2 iron, 5 food, 3 wood and 4 leather.
		int[][] upLevelConsumes = mode.getUpLevelConsumes();
		ManorBases manorBases = Player.self.getManorBases();
		// The building must reach one level above the barracks' current level. For example, a
		// barracks at level 4 needs function build 0 at level 5.
		need[0] = mode.getLevel() + 1;
		have[0] = manorBases.getFunctionBuild(0).getLevel();
		need[1] = upLevelConsumes[mode.getLevel()][1];
		have[1] = manorBases.getMoney();
		need[2] = upLevelConsumes[mode.getLevel()][2];
		have[2] = manorBases.getIron();
		need[3] = upLevelConsumes[mode.getLevel()][5];
		have[3] = manorBases.getFood();
		need[4] = upLevelConsumes[mode.getLevel()][3];
		have[4] = manorBases.getWood();
		need[5] = upLevelConsumes[mode.getLevel()][4];
		have[5] = manorBases.getLeather();
		for (int i = 0; i < 6; i++)
		{
			// Requirements of zero get no row. checkIsUp still passes them, because a need of 0
			// never exceeds a non-negative amount held.
			if (need[i] == 0)
			{
				continue;
			}
			WindowBuildItem component = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();
			component.transform.parent = contentXBOX.transform;
			component.transform.localPosition = new Vector3(0f, 0f, -10f);
			component.transform.localScale = new Vector3(1f, 1f, 1f);
			// Each row is named by its slot index.
			component.gameObject.name = i.ToString();
			// An amount held that exactly equals the need counts as met, so the ok mark shows.
			if (need[i] > have[i])
			{
				component.okSprite.alpha = 0f;
			}
			else
			{
				component.okSprite.alpha = 1f;
			}
			if (i == 0)
			{
				component.kindLabel.text = Translator.trans("office");
				component.needLabel.text = "LV." + need[i];
				// The held value is red when short and green otherwise. The office slot shows
				// levels, and the other slots show thousands-formatted amounts.
				component.haveLabel.text = ColorKit.setLabelColor("LV." + have[i], (need[i] > have[i]) ? UILabelColor.COLOR_RedLight : UILabelColor.COLOR_GreenLight);
				component.iconSprite.spriteName = "icon_ui_rank";
			}
			else if (i == 1)
			{
				component.kindLabel.text = Translator.trans("money");
				component.needLabel.text = StringKit.intToThousand(need[i]);
				component.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), (need[i] > have[i]) ? UILabelColor.COLOR_RedLight : UILabelColor.COLOR_GreenLight);
				component.iconSprite.spriteName = "icon_ui_money";
			}
			else if (i == 2)
			{
				component.kindLabel.text = Translator.trans("iron");
				component.needLabel.text = StringKit.intToThousand(need[i]);
				component.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), (need[i] > have[i]) ? UILabelColor.COLOR_RedLight : UILabelColor.COLOR_GreenLight);
				component.iconSprite.spriteName = "icon_ui_iron";
			}
			else if (i == 3)
			{
				component.kindLabel.text = Translator.trans("food");
				component.needLabel.text = StringKit.intToThousand(need[i]);
				component.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), (need[i] > have[i]) ? UILabelColor.COLOR_RedLight : UILabelColor.COLOR_GreenLight);
				component.iconSprite.spriteName = "icon_ui_food";
			}
			else if (i == 4)
			{
				component.kindLabel.text = Translator.trans("wood");
				component.needLabel.text = StringKit.intToThousand(need[i]);
				component.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), (need[i] > have[i]) ? UILabelColor.COLOR_RedLight : UILabelColor.COLOR_GreenLight);
				component.iconSprite.spriteName = "icon_ui_wood";
			}
			else if (i == 5)
			{
				component.kindLabel.text = Translator.trans("leather");
				component.needLabel.text = StringKit.intToThousand(need[i]);
				component.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), (need[i] > have[i]) ? UILabelColor.COLOR_RedLight : UILabelColor.COLOR_GreenLight);
				component.iconSprite.spriteName = "icon_ui_leather";
			}
		}
		contentXBOX.repositionNow = true;
		contentXBOX.GetComponent<UIDraggablePanel>().restrictWithinPanel = true;
	}

	/// <summary>
	/// Dispatches on type. 52 asks to cancel the upgrade, 55 upgrades, 56 speeds up, 54 builds, 14
	/// switches tabs by button name and 44 recruits. The last two branches react to queue manager
	/// notifications.
	/// </summary>
	public override void change(object source, int type)
	{
		base.change(source, type);
		if (type == 52)
		{
			Alert.show("@alert", "@BuildEscUp", escUpBuild_Yes, "@ok", "@cancle");
		}
		else if (type == 55)
		{
			// The max-level check runs before the resource check, so a maxed barracks reports that
			// error even if resources are short.
			if (mode.getLevel() >= Player.MAX_LEVEL)
			{
				Tips.show("@BuildUpError7");
				return;
			}
			// checkIsUp compares the values captured by the last initXBOX, not freshly read
			// totals.
			int num = checkIsUp();
			if (num == 999)
			{
				// The tick is recreated before the request so the countdown runs once the new task
				// appears.
				timeEvent = new TimerEvent(this, "timer", 1000L);
				TimerCenter.timerCenter.addEvent(timeEvent);
				// These locals shadow the fields. The upgrade targets BuildManager's selected
				// view, not this window's mode and fixedIndex.
				Build mode = BuildManager.instance.selectView.mode;
				int fixedIndex = BuildManager.instance.selectView.fixedIndex;
				BuildManager.instance.levelUp(mode.getSid(), fixedIndex, this);
			}
			else
			{
				// The key suffix is the first failing slot. For example, being short only on iron
				// shows "@BuildUpError2".
				Tips.show("@BuildUpError" + num);
			}
		}
		else if (type == 56)
		{
			// The speed-up cost for the current level-up task is compared with total gold. The
			// confirmation only appears when the player can pay.
			int clearCDCost = Player.self.getManorBases().getBuildQueue().getClearCDCost(levelUpTask);
			if (clearCDCost <= Player.self.getTolGold())
			{
				Alert.show("@alert", Translator.trans("BuildUpGold", clearCDCost.ToString()), speedUpBuild_Yes, "@ok", "@cancle");
			}
			else
			{
				GoldLackKit.noGold("BuildUpNoGold", clearCDCost.ToString());
			}
		}
		else if (type == 54)
		{
			int num2 = checkIsUp();
			if (num2 == 999)
			{
				// Passes the requirement check, advances guide step 2 and asks BuildManager to
				// build this barracks, passing this window's GameObject name.
				int[] num3 = new int[1] { 2 };
				NGUIPosition.ContinueGuide(num3);
				BuildManager.instance.addBuild(mode.getSid(), mode.getIndex(), base.name);
			}
			else
			{
				Tips.show("@BuildCrError" + num2);
			}
		}
		else if (type == 14)
		{
			// Each tab button shows one of the four groups and hides the rest.
			if (((ButtonBase)source).gameObject.name == "buildButton1")
			{
				leftGroup.SetActive(true);
				contentXBOX.repositionNow = true;
				centerGroup.SetActive(false);
				rightGroup.SetActive(false);
				centerGroup_1.SetActive(false);
			}
			else if (((ButtonBase)source).gameObject.name == "buildButton2")
			{
				// Skips the rebuild when the recruit group is already visible, so repeated clicks
				// do not recreate the list.
				if (!NGUITools.GetActive(centerGroup))
				{
					leftGroup.SetActive(false);
					centerGroup.SetActive(true);
					contentResearch.repositionNow = true;
					rightGroup.SetActive(false);
					centerGroup_1.SetActive(false);
					// Closes any open soldier detail box before the list is rebuilt.
					OnSubItemPush(null);
					initResearch(contentResearch);
					// FixedUpdate picks this flag up and runs guide step 4 after a short delay.
					isFourSelectArea = true;
				}
			}
			else if (((ButtonBase)source).gameObject.name == "buildButton3")
			{
				leftGroup.SetActive(false);
				centerGroup.SetActive(false);
				centerGroup_1.SetActive(false);
				rightGroup.SetActive(true);
				contentResearching.repositionNow = true;
				initResearching();
				// Advances guide step 8 after 4.5 seconds.
				StartCoroutine(GuideContinue(4.5f));
			}
			else if (((ButtonBase)source).gameObject.name == "buildButton2_1" && !NGUITools.GetActive(centerGroup_1))
			{
				leftGroup.SetActive(false);
				centerGroup.SetActive(false);
				centerGroup_1.SetActive(true);
				contentTraining.repositionNow = true;
				rightGroup.SetActive(false);
				OnSubItemPush(null);
				initResearchTrain(contentTraining);
			}
		}
		else if (type == 44)
		{
			// The source button carries its soldier box, whose chosen count is kept in numNeed for
			// the reply handler.
			NGUI_buttonBase nGUI_buttonBase = source as NGUI_buttonBase;
			int needNum = ((WindowBarracks1_box)nGUI_buttonBase.data).getNeedNum();
			numNeed = needNum;
			int buildType = Build.getBuildType(mode);
			int fixedIndex2 = fixedIndex;
			int num4 = mode.checkRecruit(buildType, fixedIndex2, Player.self.getManorBases(), openSoSid, needNum, Player.self);
			// checkRecruit returns 0 when recruiting is allowed. Only then is a request sent,
			// holding the operation, type, index, soldier sid as a short and count as an int, with
			// the reply routed to action as "addTask".
			if (num4 == 0)
			{
				WindowLoadingManager.OpenLoading();
				ByteBuffer byteBuffer = new ByteBuffer();
				byteBuffer.writeByte(QueueAccessPortDef.ADD_SOLDIER);
				byteBuffer.writeByte(buildType);
				byteBuffer.writeByte(fixedIndex2);
				byteBuffer.writeShort(openSoSid);
				byteBuffer.writeInt(needNum);
				DataAccessHandler.instance.access(TcpManager.connect, 1009, byteBuffer, new ActionEvent(this, "addTask"));
			}
			else
			{
				Tips.show("@Barracks1 build add task error,error" + num4);
			}
		}
		else if (source == QueueTaskManager.queueTaskManager && type == QueueTaskManager.BARRACK_CHANGE)
		{
			if (centerGroup.activeSelf)
			{
				initResearch(contentResearch);
			}
			if (centerGroup_1.activeSelf)
			{
				initResearchTrain(contentTraining);
			}
			if (rightGroup.activeSelf)
			{
				initResearching();
			}
		}
		else if (source == QueueTaskManager.queueTaskManager && type == QueueTaskManager.BUILD_CHANGE)
		{
			// A build queue change restarts the upgrade view. update refetches the task, and the
			// tick is re-added here and stops again when no upgrade is running.
			TimerCenter.timerCenter.removeEvent(timeEvent);
			timeEvent = new TimerEvent(this, "timer", 1000L);
			TimerCenter.timerCenter.addEvent(timeEvent);
			update();
		}
	}

	/// <summary>
	/// Waits the given time, then opens the loading window.
	/// </summary>
	private IEnumerator OpenLoad(float wtime)
	{
		yield return new WaitForSeconds(wtime);
		WindowManager.openWindow("WindowLoading");
	}

	/// <summary>
	/// During a first session with the guide running, the guide's select area is moved under its
	/// main parent before guide step 8 continues.
	/// </summary>
	public IEnumerator GuideContinue(float waitTime)
	{
		if (Player.self.getLogoutTime() == 0 && WindowBeginnerGuide.isStartGride && GameObject.FindWithTag("windowbeginguide") != null)
		{
			WindowBeginnerGuide component = GameObject.FindWithTag("windowbeginguide").GetComponent<WindowBeginnerGuide>();
			NGUIPosition.ChangeMyPartent(component.selectAreaGameObject, component.mainParents.gameObject);
		}
		yield return new WaitForSeconds(waitTime);
		int[] array = (new int[1] { 8 });
		NGUIPosition.ContinueGuide(array);
	}

	/// <summary>
	/// Started from FixedUpdate when isStartSelectArea is set, and continues guide step 7 after the
	/// wait.
	/// </summary>
	public IEnumerator StartBeginner(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		int[] array = (new int[1] { 7 });
		NGUIPosition.ContinueGuide(array);
	}

	/// <summary>
	/// Does the same as the recruit tab button, and also moves the tap control to its second page.
	/// </summary>
	public void ClickRecruitButton()
	{
		if (!NGUITools.GetActive(centerGroup))
		{
			taps.changeTapPage(taps.tapButtonList[1]);
			leftGroup.SetActive(false);
			centerGroup.SetActive(true);
			rightGroup.SetActive(false);
			centerGroup_1.SetActive(false);
			OnSubItemPush(null);
			initResearch(contentResearch);
			isFourSelectArea = true;
		}
	}

	/// <summary>
	/// Builds a remove request: the operation, a true flag, the task sid as an int, then the type
	/// and index bytes. The reply is tagged "removeTask".
	/// </summary>
	public void XButtonClick(QueueTask task)
	{
		int buildType = Build.getBuildType(mode);
		WindowLoadingManager.OpenLoading();
		ByteBuffer byteBuffer = new ByteBuffer();
		byteBuffer.writeByte(QueueAccessPortDef.REMOVE_TASK);
		byteBuffer.writeBoolean(true);
		int sid = task.getSid();
		byteBuffer.writeInt(task.getSid());
		byteBuffer.writeByte(buildType);
		byteBuffer.writeByte(fixedIndex);
		ActionEvent actionEvent = new ActionEvent(this, "removeTask");
		// Prefers the model's current task with the same sid, so that the reply handler acts on
		// the live object. It falls back to the task it was given.
		QueueTask task2 = Player.self.getManorBases().getBuild(buildType, fixedIndex).getTask(sid);
		if (task2 != null)
		{
			actionEvent.setTemp(task2);
		}
		else
		{
			actionEvent.setTemp(task);
		}
		DataAccessHandler.instance.access(TcpManager.connect, 1009, byteBuffer, actionEvent);
	}

	/// <summary>
	/// Mirrors XButtonClick with a cooldown-clear operation, refreshing mode first. The reply is
	/// tagged "clearTaskCD".
	/// </summary>
	public void VButtonClick(QueueTask task)
	{
		WindowLoadingManager.OpenLoading();
		if (Player.self != null && Player.self.getManorBases() != null)
		{
			mode = Player.self.getManorBases().getBuild(Build.getBuildType(mode), fixedIndex) as Barracks;
		}
		int buildType = Build.getBuildType(mode);
		ByteBuffer byteBuffer = new ByteBuffer();
		byteBuffer.writeByte(QueueAccessPortDef.DECR_CD);
		byteBuffer.writeBoolean(true);
		int sid = task.getSid();
		byteBuffer.writeInt(task.getSid());
		byteBuffer.writeByte(buildType);
		byteBuffer.writeByte(fixedIndex);
		ActionEvent actionEvent = null;
		actionEvent = new ActionEvent(this, "clearTaskCD");
		QueueTask task2 = Player.self.getManorBases().getBuild(Build.getBuildType(mode), fixedIndex).getTask(sid);
		if (task2 != null)
		{
			actionEvent.setTemp(task2);
		}
		else
		{
			actionEvent.setTemp(task);
		}
		DataAccessHandler.instance.access(TcpManager.connect, 1009, byteBuffer, actionEvent);
	}

	/// <summary>
	/// Continues guide step 4 after the wait.
	/// </summary>
	private IEnumerator StartChangeGuide(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		int[] tuts = (new int[1] { 4 });
		NGUIPosition.ContinueGuide(tuts);
	}

	/// <summary>
	/// Continues guide step 7 after the wait.
	/// </summary>
	private IEnumerator StartChangeGuideTimeLabel(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		int[] tuts = (new int[1] { 7 });
		NGUIPosition.ContinueGuide(tuts);
	}

	/// <summary>
	/// On failure, each reply's parameter is a DataAccessException that is logged and passed to
	/// NetErrorManager. On success it is the response ByteBuffer or, for temp-based branches, the
	/// task stored when sending.
	/// </summary>
	public void action(ActionEvent actionEvent)
	{
		string text = (string)actionEvent.action;
		if (text == "addTask")
		{
			if (!actionEvent.isOK())
			{
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build add task error,message=" + ex.Message, ex);
				NetErrorManager.Instance.NetErrorPrograss(ex);
				return;
			}
			WindowLoadingManager.CloseLoading();
			ByteBuffer byteBuffer = (ByteBuffer)actionEvent.parameter;
			// The first byte is a status. A nonzero status shows a tip, but the rest of the reply
			// is still read and the list is redrawn.
			int num = byteBuffer.readUnsignedByte();
			if (num != 0)
			{
				Tips.show("@Barracks1 build add task error,error" + num);
			}
			// Guide step 7 continues whatever the status was.
			int[] tuts = (new int[1] { 7 });
			NGUIPosition.ContinueGuide(tuts);
			int buildType = Build.getBuildType(mode);
			int fixedIndex = this.fixedIndex;
			// The recruit cost is deducted locally on success using numNeed and openSoSid as they
			// are now. These must still match the sent request.
			if (num == 0)
			{
				mode.decrRecruitCost(buildType, fixedIndex, Player.self.getManorBases(), openSoSid, numNeed, Player.self);
			}
			// The build is refetched after the deduction, and mode is replaced only if the result
			// is still a barracks.
			Build build = Player.self.getManorBases().getBuild(buildType, fixedIndex);
			if (build != null && build is Barracks)
			{
				mode = (Barracks)build;
			}
			// The remainder of the buffer, after the status byte, is read into the soldier queue,
			// so the status must be consumed first.
			mode.getQueue().bytesRead(byteBuffer);
			OnSubItemPush(null);
			initResearch(contentResearch);
			StartCoroutine(StartChangeGuideTimeLabel(0.1f));
		}
		else if (text == "trainTask")
		{
			if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				ByteBuffer byteBuffer2 = (ByteBuffer)actionEvent.parameter;
				int buildType2 = Build.getBuildType(mode);
				int fixedIndex2 = this.fixedIndex;
				int num2 = byteBuffer2.readUnsignedByte();
				if (num2 != 0)
				{
					Tips.show("@Barracks1 build train task error,error" + num2);
				}
				else
				{
					mode.decrRecruitCost(buildType2, fixedIndex2, Player.self.getManorBases(), openSoSid, numNeed, Player.self);
				}
				mode.getQueue().bytesRead(byteBuffer2);
				OnSubItemPush(null);
				initResearchTrain(contentTraining);
			}
			else
			{
				DataAccessException ex2 = actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build train task error,message=" + ex2.Message, ex2);
				NetErrorManager.Instance.NetErrorPrograss(ex2);
			}
		}
		else if (text == "removeTask")
		{
			if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				// The temp was set by XButtonClick. The task is removed from the build by sid, and
				// the queue list is redrawn.
				staskclose1 = actionEvent.getTemp() as SoldierTask;
				int buildType3 = Build.getBuildType(mode);
				Build build2 = Player.self.getManorBases().getBuild(buildType3, fixedIndex);
				build2.removeTask(staskclose1.getSid(), Player.self);
				initResearching();
			}
			else
			{
				DataAccessException ex3 = actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build remove task error,message=" + ex3.Message, ex3);
				NetErrorManager.Instance.NetErrorPrograss(ex3);
			}
		}
		else if (text == "removeTrainTask")
		{
			if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				staskclose2 = actionEvent.getTemp() as SoldierTrainTask;
				int buildType4 = Build.getBuildType(mode);
				Build build3 = Player.self.getManorBases().getBuild(buildType4, fixedIndex);
				build3.removeTask(staskclose2.getSid(), Player.self);
				initResearching();
			}
			else
			{
				DataAccessException ex4 = actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build remove task error,message=" + ex4.Message, ex4);
				NetErrorManager.Instance.NetErrorPrograss(ex4);
			}
		}
		else if (text == "clearTaskCD")
		{
			if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				// The cooldown cost is computed locally from the queue and applied to the task on
				// success.
				SoldierTask soldierTask = actionEvent.getTemp() as SoldierTask;
				soldierTask.clearCD(Player.self, mode.getQueue().getClearCDCost(soldierTask));
				initResearching();
			}
			else
			{
				DataAccessException ex5 = actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build remove task error,message=" + ex5.Message, ex5);
				NetErrorManager.Instance.NetErrorPrograss(ex5);
			}
		}
		else if (text == "clearTaskTrainTask")
		{
			if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				SoldierTrainTask soldierTrainTask = actionEvent.getTemp() as SoldierTrainTask;
				soldierTrainTask.clearCD(Player.self, mode.getQueue().getClearCDCost(soldierTrainTask));
				initResearching();
			}
			else
			{
				DataAccessException ex6 = actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build remove task error,message=" + ex6.Message, ex6);
				NetErrorManager.Instance.NetErrorPrograss(ex6);
			}
		}
		else if (text == "removeBuildLevelUpTask")
		{
			if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				// The upgrade task is dropped from the build queue and the tick stops. update then
				// redraws with no task, which restores the idle layout, and BuildManager redraws
				// too.
				BuildLevelUpTask task = actionEvent.getTemp() as BuildLevelUpTask;
				Player.self.getManorBases().getBuildQueue().removeTask(task.getSid(), Player.self);
				TimerCenter.timerCenter.removeEvent(timeEvent);
				update();
				BuildManager.instance.update();
			}
			else
			{
				DataAccessException ex7 = actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build remove task error,message=" + ex7.Message, ex7);
				NetErrorManager.Instance.NetErrorPrograss(ex7);
			}
		}
		else if (text == "clearBuildLevelUpTaskCD")
		{
			if (actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				// Applies the speed-up locally using the cost from the build queue, then redraws
				// through update.
				BuildLevelUpTask buildLevelUpTask = actionEvent.getTemp() as BuildLevelUpTask;
				buildLevelUpTask.clearCD(Player.self, Player.self.getManorBases().getBuildQueue().getClearCDCost(buildLevelUpTask));
				TimerCenter.timerCenter.removeEvent(timeEvent);
				update();
			}
			else
			{
				DataAccessException ex8 = actionEvent.parameter as DataAccessException;
				Log.error("Barracks1 build remove task error,message=" + ex8.Message, ex8);
				NetErrorManager.Instance.NetErrorPrograss(ex8);
			}
		}
	}

	/// <summary>
	/// Hides whichever list is visible and attaches the detail box to that list's hook. If neither
	/// list is active, the parent stays null.
	/// </summary>
	public void OnSubItemPop(Soldier so)
	{
		Transform parent = null;
		if (NGUITools.GetActive(contentResearch.gameObject))
		{
			contentResearch.gameObject.SetActive(false);
			parent = dialogHook;
		}
		else if (NGUITools.GetActive(contentTraining.gameObject))
		{
			contentTraining.gameObject.SetActive(false);
			parent = traindialogHook;
		}
		openSoSid = so.getSid();
		curOpen = ResourceManager.instance.creatGameObject("scenes/windows/barracks1/WindowBarracks1_Box2");
		WindowBarracks1_box component = curOpen.GetComponent<WindowBarracks1_box>();
		// The guide targets the box's add button.
		guideAddButton = component.addButtonLis.gameObject;
		curOpen.transform.parent = parent;
		curOpen.transform.localPosition = new Vector3(0f, 34.23f, 0f);
		curOpen.transform.localScale = Vector3.one;
		component.SetData(so, mode, this);
		int[] array = (new int[1] { 5 });
		NGUIPosition.ContinueGuide(array);
	}

	/// <summary>
	/// Destroys the open detail box and shows the list again. Only the recruit list is rebuilt,
	/// while the training list is just re-shown.
	/// </summary>
	public void OnSubItemPush(Soldier s)
	{
		UnityEngine.Object.Destroy(curOpen);
		if (NGUITools.GetActive(centerGroup))
		{
			contentResearch.gameObject.SetActive(true);
			initResearch(contentResearch);
		}
		else if (NGUITools.GetActive(centerGroup_1))
		{
			contentTraining.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Orders soldiers by the barracks level they require, ascending, and returns 0 for equal
	/// levels.
	/// </summary>
	private int sortSoldier1(Soldier a, Soldier b)
	{
		int num = mode.needLevel(a.getSid());
		int num2 = mode.needLevel(b.getSid());
		if (num > num2)
		{
			return 1;
		}
		if (num == num2)
		{
			return 0;
		}
		return -1;
	}

	/// <summary>
	/// Ascending integer comparison returning 1, 0 or -1.
	/// </summary>
	private int intSort(int a, int b)
	{
		if (a > b)
		{
			return 1;
		}
		if (a == b)
		{
			return 0;
		}
		return -1;
	}

	/// <summary>
	/// Refetches mode, then creates one box for each soldier sid unlocked at the current level.
	/// Sids that produce no soldier sample are skipped.
	/// </summary>
	public void initResearch(UIGrid contentresearch)
	{
		foreach (Transform item in contentresearch.transform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		if (Player.self != null && Player.self.getManorBases() != null)
		{
			mode = Player.self.getManorBases().getBuild(Build.getBuildType(mode), fixedIndex) as Barracks;
		}
		int[] sIDS = mode.getSIDS(mode.getLevel());
		List<Soldier> list = new List<Soldier>();
		for (int i = 0; i < sIDS.Length; i++)
		{
			Soldier item = Soldier.factory.newSample(sIDS[i]) as Soldier;
			list.Add(item);
		}
		int num = 0;
		int num2 = 0;
		for (int j = 0; j < list.Count; j++)
		{
			Soldier soldier = list[j];
			if (soldier == null)
			{
				continue;
			}
			WindowBarracks1_box component = ResourceManager.instance.creatGameObject("scenes/windows/barracks1/WindowBarracks1_box").GetComponent<WindowBarracks1_box>();
			component.transform.parent = contentresearch.transform;
			component.transform.localPosition = new Vector3(0f, 0f, -10f);
			component.transform.localScale = new Vector3(1f, 1f, 1f);
			component.SetData(soldier, mode, this);
			// Names are zero-padded to two digits so that their alphabetical order matches
			// creation order below 100. For example, 9 becomes "09", which sorts before "10".
			if (num < 10)
			{
				component.gameObject.name = "0" + num;
			}
			else
			{
				component.gameObject.name = num.ToString();
			}
			num++;
			// Every second row uses the alternate background. num2 here always equals num.
			if (num2 % 2 == 1)
			{
				component.sprite.spriteName = "icon_bg_box_2";
			}
			num2++;
		}
		contentresearch.repositionNow = true;
		contentresearch.transform.GetComponent<UIDraggablePanel>().restrictWithinPanel = true;
	}

	/// <summary>
	/// Same as initResearch, but it fills training boxes and uses mode as it stands without
	/// refetching it.
	/// </summary>
	public void initResearchTrain(UIGrid contenttraining)
	{
		foreach (Transform item in contenttraining.transform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		int[] sIDS = mode.getSIDS(mode.getLevel());
		List<Soldier> list = new List<Soldier>();
		for (int i = 0; i < sIDS.Length; i++)
		{
			Soldier item = Soldier.factory.newSample(sIDS[i]) as Soldier;
			list.Add(item);
		}
		int num = 0;
		int num2 = 0;
		for (int j = 0; j < list.Count; j++)
		{
			Soldier soldier = list[j];
			if (soldier == null)
			{
				continue;
			}
			WindowBarracks1_box component = ResourceManager.instance.creatGameObject("scenes/windows/barracks1/WindowBarracks1_box").GetComponent<WindowBarracks1_box>();
			component.transform.parent = contenttraining.transform;
			component.transform.localPosition = new Vector3(0f, 0f, -10f);
			component.transform.localScale = new Vector3(1f, 1f, 1f);
			component.SetTrainData(soldier, mode, this);
			if (num < 10)
			{
				component.gameObject.name = "0" + num;
			}
			else
			{
				component.gameObject.name = num.ToString();
			}
			num++;
			if (num2 % 2 == 1)
			{
				component.sprite.spriteName = "icon_bg_box_2";
			}
			num2++;
		}
		contenttraining.repositionNow = true;
		contenttraining.transform.GetComponent<UIDraggablePanel>().restrictWithinPanel = true;
	}

	/// <summary>
	/// Lists running tasks that still have time left, followed by all waiting tasks. The boxes use
	/// flags false/true for running tasks and true/true for waiting ones.
	/// </summary>
	public void initResearching()
	{
		foreach (Transform item in contentResearching.transform)
		{
			UnityEngine.Object.Destroy(item.gameObject);
		}
		SoldierQueue queue = mode.getQueue();
		SoldierTask[] soldierTask = queue.getSoldierTask();
		int num = 0;
		for (int i = 0; i < soldierTask.Length; i++)
		{
			if (soldierTask[i].getLeaveTime() <= 0)
			{
				continue;
			}
			int recruitSid = soldierTask[i].getRecruitSid();
			Soldier so = Soldier.factory.newSample(recruitSid) as Soldier;
			WindowBarracks1_Box3 component = ResourceManager.instance.creatGameObject("scenes/windows/barracks1/WindowBarracks1_Box3").GetComponent<WindowBarracks1_Box3>();
			component.transform.parent = contentResearching.transform;
			component.transform.localPosition = new Vector3(0f, 0f, -10f);
			component.transform.localScale = new Vector3(1f, 1f, 1f);
			component.SetData(so, mode, this, soldierTask[i], false, true);
			// Running rows are named by their array index, so skipped tasks leave gaps. Waiting
			// rows are named by the running count num.
			if (i < 10)
			{
				component.gameObject.name = "0" + i;
			}
			else
			{
				component.gameObject.name = i.ToString();
			}
			// The alternate background follows num across both loops, so the stripes continue
			// unbroken from running rows into waiting ones.
			if (num % 2 == 1)
			{
				component.sprite.spriteName = "icon_bg_box_2";
			}
			num++;
		}
		soldierTask = queue.getSoldierWaitTasks();
		for (int j = 0; j < soldierTask.Length; j++)
		{
			int recruitSid2 = soldierTask[j].getRecruitSid();
			Soldier so2 = Soldier.factory.newSample(recruitSid2) as Soldier;
			WindowBarracks1_Box3 component2 = ResourceManager.instance.creatGameObject("scenes/windows/barracks1/WindowBarracks1_Box3").GetComponent<WindowBarracks1_Box3>();
			component2.transform.parent = contentResearching.transform;
			component2.transform.localPosition = new Vector3(0f, 0f, -10f);
			component2.transform.localScale = new Vector3(1f, 1f, 1f);
			component2.SetData(so2, mode, this, soldierTask[j], true, true);
			if (num < 10)
			{
				component2.gameObject.name = "0" + num;
			}
			else
			{
				component2.gameObject.name = num.ToString();
			}
			if (num % 2 == 1)
			{
				component2.sprite.spriteName = "icon_bg_box_2";
			}
			num++;
		}
		contentResearching.repositionNow = true;
	}

	/// <summary>
	/// Returns the first unmet slot in order 0 to 5, or 999 when all are met. For example, needing
	/// 500 money with 300 held returns 1, provided the level slot passes.
	/// </summary>
	private int checkIsUp()
	{
		if (need[0] > have[0])
		{
			return 0;
		}
		if (need[1] > have[1])
		{
			return 1;
		}
		if (need[2] > have[2])
		{
			return 2;
		}
		if (need[3] > have[3])
		{
			return 3;
		}
		if (need[4] > have[4])
		{
			return 4;
		}
		if (need[5] > have[5])
		{
			return 5;
		}
		return 999;
	}

	/// <summary>
	/// Layout 1 is idle: at level 0 it shows only the build button and hides the tab pages, and
	/// otherwise it shows the upgrade button. Layout 2 shows speed-up, cancel and the progress bar.
	/// Any other value changes nothing.
	/// </summary>
	private void changeUpType(int num)
	{
		switch (num)
		{
		case 1:
			if (mode.getLevel() == 0)
			{
				buttonAdd.gameObject.SetActive(true);
				buttonUpgrade.gameObject.SetActive(false);
				buttonSpeedUpgrade.gameObject.SetActive(false);
				buttonEsc.gameObject.SetActive(false);
				timeBar.gameObject.SetActive(false);
				icoTime.gameObject.SetActive(true);
				labelBuildTime.gameObject.SetActive(true);
				centerTap.SetActive(false);
				rightTap.SetActive(false);
				centerTap_1.SetActive(false);
			}
			else
			{
				buttonAdd.gameObject.SetActive(false);
				buttonUpgrade.gameObject.SetActive(true);
				buttonSpeedUpgrade.gameObject.SetActive(false);
				buttonEsc.gameObject.SetActive(false);
				timeBar.gameObject.SetActive(false);
				icoTime.gameObject.SetActive(true);
				labelBuildTime.gameObject.SetActive(true);
			}
			break;
		case 2:
			buttonAdd.gameObject.SetActive(false);
			buttonUpgrade.gameObject.SetActive(false);
			buttonSpeedUpgrade.gameObject.SetActive(true);
			buttonEsc.gameObject.SetActive(true);
			timeBar.gameObject.SetActive(true);
			icoTime.gameObject.SetActive(false);
			labelBuildTime.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Reloads the task first. The level-up cooldown request sends a false flag and the sid only,
	/// without the type and index bytes used for soldier tasks.
	/// </summary>
	private void speedUpBuild_Yes()
	{
		getNewBuildMSG();
		if (levelUpTask != null)
		{
			ByteBuffer byteBuffer = new ByteBuffer();
			byteBuffer.writeByte(QueueAccessPortDef.DECR_CD);
			byteBuffer.writeBoolean(false);
			byteBuffer.writeInt(levelUpTask.getSid());
			ActionEvent actionEvent = new ActionEvent(this, "clearBuildLevelUpTaskCD");
			actionEvent.setTemp(levelUpTask);
			DataAccessHandler.instance.access(TcpManager.connect, 1009, byteBuffer, actionEvent);
		}
	}

	/// <summary>
	/// Cancels the level-up task the same way, with a false flag and the sid only. Nothing is sent
	/// when no task is found.
	/// </summary>
	private void escUpBuild_Yes()
	{
		getNewBuildMSG();
		if (levelUpTask == null)
		{
			return;
		}
		ByteBuffer byteBuffer = new ByteBuffer();
		byteBuffer.writeByte(QueueAccessPortDef.REMOVE_TASK);
		byteBuffer.writeBoolean(false);
		byteBuffer.writeInt(levelUpTask.getSid());
		ActionEvent actionEvent = new ActionEvent(this, "removeBuildLevelUpTask");
		actionEvent.setTemp(levelUpTask);
		DataAccessHandler.instance.access(TcpManager.connect, 1009, byteBuffer, actionEvent);
	}
}
