/*
 * Drives one building slot on the NGUI manor map: it positions and layers the slot, shows a
 * building, a placeholder or nothing, and opens the matching window when clicked. update() fetches
 * the slot's BuildViewVO through _index and places the object with the per-sid offset. It then
 * picks a branch by getFiexdType() and fetches mode from BuildManager for that branch. It also
 * restarts the one-second countdown for any pending level-up task, which onTimer then writes into
 * timeLabel. FixedUpdate calls update() again when the player's level or the counts of props 11,
 * 13 and 12 change. Because the index setter reads mode and the fixedIndex setter writes into it,
 * mode should be assigned before either of them.
 */
using SmoothMoves;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/**
 * 建筑视图对象
 */
public class BuildView : MonoBehaviour, TimerListener
{
    /// <summary>
    /// Sprite name of the placeholder that update() shows on a resource slot with no building; the
    /// sprite is then made pixel perfect and lowered to y = -34.
    /// </summary>
    public const string BUILD_GLASS_STYLE = "build_manor_glass";

    //NGUI组件
    public UILabel title;
    /// <summary>
    /// Three digit sprites: element 0 shows a one-digit level, and elements 1 and 2 show the tens
    /// and units of a two-digit level (see setNumLevel).
    /// </summary>
    public UISprite[] nums;
    public UISpriteAnimation state;
    /// <summary>
    /// Building shown in this slot; null while the slot is empty, which sends OnClick down its
    /// "nothing built" branch.
    /// </summary>
    private Build _mode;
    /// <summary>
    /// Slot number used with BuildManager.getPoints; values below ManorBases.FUNCTION_LENGTH mark
    /// function-building slots.
    /// </summary>
    private int _index;
    /// <summary>
    /// Sid of the building kind for this slot; it picks the position offset and depth and the
    /// window OnClick opens.
    /// </summary>
    private int _fixedSid;
    /// <summary>
    /// Position index passed to BuildManager.getBuild/getResourceVariableBuild and copied into mode
    /// through the fixedIndex setter.
    /// </summary>
    private int _fixedIndex;
    public UISprite view;
    public UISprite shader;
    public GameObject buildEffectDyna, signage_Shader;
    /**倒计时*/
    public UILabel timeLabel;
    public GameObject timeObj;
    public GameObject nameObj;
    public UILabel levelLabel;
    /// <summary>
    /// One-second "updateTime" event; update() removes it each time and adds it back only while a
    /// level-up is counting down.
    /// </summary>
    private TimerEvent _timeEvent;
    /// <summary>
    /// Level-up task cached by update(); onTimer reads its remaining time on every tick.
    /// </summary>
    private BuildLevelUpTask _levelUpTask;

    /// <summary>
    /// Building names that get an animated sprite in fixView; the match is on the translated name
    /// returned by mode.getName().
    /// </summary>
    private string[] effectNames = new string[] { Translator.trans("tiekuang") };
    public BuildView()
    {
    }
    /// <summary>
    /// Shared by every BuildView: OnDrag clears it, and OnClick ignores clicks while it is false,
    /// so a drag across the map does not also open a window.
    /// </summary>
    public static bool effectiveClick = true;
    public void Awake()
    {
        // The action string "updateTime" must match the check in onTimer; 1000L is the tick period
        // in milliseconds.
        _timeEvent = new TimerEvent(this, "updateTime", 1000L);
        signage_Shader.SetActive(false);
        // Snapshot of the player's level that FixedUpdate compares against to decide when to
        // redraw.
        initLevel = Player.self.getLevel();
    }

    /// <summary>
    /// Plain accessor; set it before index so the index setter can take the sid from the building.
    /// </summary>
    public Build mode
    {
        get { return _mode; }
        set { _mode = value; }
    }
    public int fixedSid
    {
        get { return _fixedSid; }
        set { _fixedSid = value; }
    }
    public int index
    {
        get { return _index; }
        // With a building, the sid comes from the building itself. On an empty function slot it
        // comes from BuildManager by slot number. On an empty resource slot the previous _fixedSid
        // is kept.
        set
        {
            _index = value;
            //如果是功能性建筑，需要fixedSid=
            if (mode != null)
            {
                _fixedSid = mode.getSid();
            }
            else if (_index < ManorBases.FUNCTION_LENGTH)
            {
                _fixedSid = BuildManager.instance.getFixedSid(_index);
            }

        }
    }

    public int fixedIndex
    {
        get { return _fixedIndex; }
        // Also moves the current building to the new position index; with no building only the
        // field changes.
        set
        {
            _fixedIndex = value;
            if (mode != null)
            {
                mode.setIndex(_fixedIndex);
            }
        }
    }
    /// <summary>
    /// A building's own sid decides its type. Otherwise the slot number picks it: [0, F) is
    /// function, [F, F + R) is variable resource and anything higher is fixed resource, where F =
    /// FUNCTION_LENGTH and R = RESOURCE_VARIABLE_LENGTH.
    /// </summary>
    public int getFiexdType()
    {
        if (mode != null)
        {
            return Build.getBuildType(mode.getSid());
        }
        if (_index < ManorBases.FUNCTION_LENGTH)
        {
            return Build.FUNCTIONBUILD_TYPE;
        }
        if (_index < ManorBases.FUNCTION_LENGTH + ManorBases.RESOURCE_VARIABLE_LENGTH)
        {
            return Build.RESOURCEVARIABLEBUILD_TYPE;
        }
        return Build.RESOURCEFIXEDBUILD_TYPE;
    }



    void FixedUpdate()
    {
        // Because of short-circuiting, isDiamonUpdate runs only when the level is unchanged, and
        // it stores the new prop counts whenever it reports a change. A change therefore triggers
        // one redraw, not one per frame.
        if (Player.self != null && initLevel != Player.self.getLevel() || Player.self != null && isDiamonUpdate())
        {
         
            update();
            // Re-snapshot after redrawing so the same level change is not handled again.
            initLevel = Player.self.getLevel();

        }
    }

    public int initLevel;
    /// <summary>
    /// Sprites stacked in array order; setSpriteLayer gives each the next depth after the base
    /// layer.
    /// </summary>
    public UISprite[] layerSprites;
    private void setSpriteLayer(int initLayer)
    {
        // Example: base layer 10 with three sprites gives depths 10, 11 and 12, so later entries
        // draw on top.
        for (int i = 0; i < layerSprites.Length; i++)
        {
            layerSprites[i].depth = initLayer + i;
        }

    }
    /// <summary>
    /// level is the decimal text of the building level. Example: "7" shows nums[0] = "7" and hides
    /// the others, while "12" shows nums[1] = "1" and nums[2] = "2" and hides nums[0].
    /// </summary>
    public void setNumLevel(string level)
    {
        if (level.Length > 1)
        {
            nums[1].spriteName = level.Substring(0, 1);
            nums[2].spriteName = level.Substring(1, 1);
            nums[1].gameObject.SetActive(true);
            nums[2].gameObject.SetActive(true);
            nums[0].gameObject.SetActive(false);

        }
        else
        {
            nums[0].spriteName = level;
            nums[0].gameObject.SetActive(true);
            nums[1].gameObject.SetActive(false);
            nums[2].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Enlarges the name and countdown widgets to 1.25×; update() applies this only to function
    /// buildings.
    /// </summary>
    private void setNameTime()
    {
        nameObj.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
        timeObj.transform.localScale = new Vector3(1.25f, 1.25f, 1f);
    }

    public void update()
    {
        // vo.view points back at this view, so other code holding the BuildViewVO can reach the
        // slot's view.
        BuildViewVO vo = BuildManager.instance.getPoints(_index);
        vo.view = this;
        // Position and depth both use fixedSid, so the index setter must already have set it
        // before update() runs.
        transform.localPosition = vo.getPostion(fixedSid);
        ManorBases manorBases = Player.self.getManorBases();
        int fType = getFiexdType();
        setSpriteLayer(vo.getInitLayer(fixedSid));
        // Function slots always have a building from BuildManager; fixView draws it and syncState
        // picks its working animation.
        if (fType == Build.FUNCTIONBUILD_TYPE)
        {
            mode = BuildManager.instance.getBuild(fixedSid, fixedIndex);
            fixView();
            fixeShader(vo);
            syncState();
            setNameTime();
            // Sids 5, 13, 14 and 19 always hide the name plate, overriding what fixView chose.
            if (mode.getSid() == 5 || mode.getSid() == 13 || mode.getSid() == 14 || mode.getSid() == 19)
                nameObj.SetActive(false);

            // Level 0 means the building is not built yet. A check result of 2 locks the slot: the
            // button is disabled and the sprite switches to the style name plus "r". Any other
            // result shows it half transparent but clickable.
            if (mode.getLevel() == 0)
            {
                if (Player.self.getManorBases().checkAddFunctionBuild(mode, mode.getSid(), mode.getIndex(), Build.getBuildType(mode.getSid()), Player.self) == 2)
                {
                    GetComponent<UIButton>().enabled = false;
                    view.spriteName = mode.getStyle() + "r";
                }
                else
                {
                    view.color = new Color(1, 1, 1, 0.5f);
                    GetComponent<UIButton>().enabled = true;
                    signage_Shader.SetActive(false);
                    GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 0.5f);
                    view.alpha = 0.5f;
                }
            }
            else
            {
                GetComponent<UIButton>().enabled = true;
                GetComponent<UIButton>().defaultColor = new Color(1, 1, 1, 1);
                view.color = new Color(1, 1, 1, 1);
                view.alpha = 1;
                // Only sid 6 shows the extra effect object, at a fixed offset for that building;
                // every other built function building hides it.
                if (mode.getSid() == 6)
                {
                    buildEffectDyna.SetActive(true);
                    buildEffectDyna.transform.localPosition = new Vector3(-75.36948f, 45.00485f, -240);
                }
                else
                {
                    buildEffectDyna.SetActive(false);
                }
            }

        }
        else if (fType == Build.RESOURCEFIXEDBUILD_TYPE)
        {
            // Fixed resource slot: a built one is drawn normally and lowered to y = -17. An empty
            // one shows the glass placeholder with the slot number as its name and title and a
            // fixed 150×86 collider.
            mode = BuildManager.instance.getBuild(fixedSid, fixedIndex);
            if (mode != null)
            {
                fixView();
                fixeShader(vo);
                view.transform.localPosition = new Vector3(0, -17, 0);
            }
            else
            {
                this.name = index.ToString();
                title.text = index.ToString();
                view.spriteName = BuildView.BUILD_GLASS_STYLE;
                view.MakePixelPerfect();
                transform.transform.GetComponent<BoxCollider>().size = new Vector3(150, 86, 1);
                view.transform.localPosition = new Vector3(0, -34, 0);

            }

            // This local nums hides the nums field inside this branch. A result of 2 hides the
            // whole slot, and an empty slot counts as 0, so it stays visible.
            int nums = mode != null ? Player.self.getManorBases().checkAddFunctionBuild(mode, mode.getSid(), mode.getIndex(), Build.getBuildType(mode.getSid()), Player.self) : 0;
            gameObject.SetActive(!(nums == 2));



        }
        else if (fType == Build.RESOURCEVARIABLEBUILD_TYPE)
        {

            // Variable resource slots at or above the player's current maximum are hidden
            // entirely. Those below it show their building or the placeholder, with the name plate
            // hidden.
            if (_fixedIndex < Player.self.getManorBases().getResourceVariableMax())
            {
                // These buildings come from a separate lookup keyed only by fixedIndex, not by sid
                // and index.
                mode = BuildManager.instance.getResourceVariableBuild(fixedIndex);
                if (mode != null)
                {
                    fixView();
                    fixeShader(vo);
                    view.transform.localPosition = new Vector3(0, -17, 0);
                    // Only sid 10 among variable resource buildings shows the effect object, at
                    // its own fixed offset.
                    if (mode.getSid() == 10)
                    {
                        buildEffectDyna.SetActive(true);
                        buildEffectDyna.transform.localPosition = new Vector3(-34.79848f, 69.50056f, -60f);
                    }
                    else
                    {
                        buildEffectDyna.SetActive(false);
                    }
                }
                else
                {
                    this.name = index.ToString();
                    title.text = index.ToString();
                    view.spriteName = BUILD_GLASS_STYLE;
                    view.MakePixelPerfect();
                    transform.transform.GetComponent<BoxCollider>().size = new Vector3(150, 86, 1);
                    view.transform.localPosition = new Vector3(0, -34, 0);
                    nameObj.SetActive(false);

                }
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        _levelUpTask = getQueueTask();
        // The event is removed on every refresh and added back only when the cached task still has
        // time left; otherwise the countdown widget is hidden.
        TimerCenter.timerCenter.removeEvent(_timeEvent);
        if (_levelUpTask != null && _levelUpTask.getLeaveTime() > 0)
        {
            timeObj.SetActive(true);
            TimerCenter.timerCenter.addEvent(_timeEvent);
        }
        else
        {
            timeObj.SetActive(false);
        }
    }

    /// <summary>
    /// Finds this building's level-up task in the manor build queue by sid, build type and index.
    /// It returns it only if the task's own building has the same index. It returns null with no
    /// building, no task or a mismatched index.
    /// </summary>
    public BuildLevelUpTask getQueueTask()
    {
        if (mode != null)
        {
            ManorBases manorBases = Player.self.getManorBases();
            BuildQueue queue = manorBases.getBuildQueue();
            BuildLevelUpTask task = queue.getTypeTask(mode.getSid(), Build.getBuildType(mode.getSid()), mode.getIndex(), QueueTask.TaskTypeEnum.BUILD_LEVELUP_TYPE) as BuildLevelUpTask;
            if (task == null)
            {
                return null;
            }
            Build build = task.getBuild(manorBases);
            if (build.getIndex() == mode.getIndex())
            {
                return task;
            }
        }
        return null;
    }
    public void onTimer(TimerEvent timerEvent)
    {
        // Only the action name given in Awake is handled; the label shows the remaining time
        // formatted by DateKit.toString.
        if (timerEvent.getAction() == "updateTime")
        {

            int timer = _levelUpTask.getLeaveTime();
            timeLabel.text = DateKit.toString(timer);
        }
    }

    /// <summary>
    /// An empty slot opens a window chosen by _fixedSid. For most sids this first stores a new
    /// level-0 sample from Build.factory in mode, so the next click takes the "built" branch. A
    /// built slot checks the unlock rules, then opens the window for mode's sid.
    /// </summary>
    public void OnClick()
    {
        if (!effectiveClick)
        {
            return;
        }
        // Recorded before any branch, so it is set even when the click ends with a tip.
        BuildManager.instance.selectView = this;
        if (mode == null)
        {
            // Sid 1 passes the still-null mode to the office window; sid 3 creates its sample only
            // as a local and leaves mode null; sid 7 does nothing.
            if (_fixedSid == 1)
            {
                WindowOffice wo = WindowManager.openWindow("WindowOffice", WindowManager.getWindow("WindowUI")) as WindowOffice;
                wo.setMode(mode);
            }
            else if (_fixedSid == 2)
            {
                mode = Build.factory.newSample(_fixedSid) as Build;
                mode.setIndex(_fixedIndex);
                mode.setLevel(0);
                WindowBarracks1 wo = WindowManager.openWindow("WindowBarracks1", WindowManager.getWindow("WindowUI")) as WindowBarracks1;
                wo.setMode(mode);
            }
            else if (_fixedSid == 3)
            {
                TechnologyBuild technologyBuild = Build.factory.newSample(_fixedSid) as TechnologyBuild;
                technologyBuild.setIndex(_fixedIndex);
                technologyBuild.setLevel(0);
                WindowScience ws = WindowManager.openWindow("WindowScience", WindowManager.getWindow("WindowUI")) as WindowScience;
                ws.setMode(technologyBuild);
            }
            else if (_fixedSid == 4)
            {
                mode = Build.factory.newSample(_fixedSid) as Build;
                mode.setIndex(_fixedIndex);
                mode.setLevel(0);
                WindowWarehouse ww = WindowManager.openWindow("WindowWarehouse", WindowManager.getWindow("WindowUI")) as WindowWarehouse;
                ww.setMode(mode);
            }
            else if (_fixedSid == 5)
            {
                mode = Build.factory.newSample(_fixedSid) as Build;
                mode.setIndex(_fixedIndex);
                mode.setLevel(0);
                WindowMagic wo = WindowManager.openWindow("WindowMagic", WindowManager.getWindow("WindowUI")) as WindowMagic;
                wo.setMode(mode);
            }
            else if (_fixedSid == 6)
            {
                mode = Build.factory.newSample(_fixedSid) as Build;
                mode.setIndex(_fixedIndex);
                mode.setLevel(0);
                WindowMoney wo = WindowManager.openWindow("WindowMoney", WindowManager.getWindow("WindowUI")) as WindowMoney;
                wo.setMode(mode);
            }
            else if (_fixedSid == 7)
            {

            }
            else if (_fixedSid == 11)
            {
                mode = Build.factory.newSample(_fixedSid) as Build;
                mode.setIndex(_fixedIndex);
                mode.setLevel(0);
                WindowIron wo = WindowManager.openWindow("WindowIron", WindowManager.getWindow("WindowUI")) as WindowIron;
                wo.setMode(mode);
            }
            else if (_fixedSid == 12)
            {
                mode = Build.factory.newSample(_fixedSid) as Build;
                mode.setIndex(_fixedIndex);
                mode.setLevel(0);
                WindowIron wo = WindowManager.openWindow("WindowIron", WindowManager.getWindow("WindowUI")) as WindowIron;
                wo.setMode(mode);
            }
            else if (_fixedSid == 13)
            {
                long unionid = Player.self.getManorBases().getUnionId();
                // A union id of 0 means the player has none, so the apply window opens instead of
                // the union window.
                if (unionid == 0)//申请军团
                {


                    WindowManager.openWindow("WindowUnion_Apply", WindowManager.getWindow("WindowUI"));
                }
                else
                {
                    WindowUnion WU = WindowManager.openWindow("WindowUnion", WindowManager.getWindow("WindowUI")) as WindowUnion;

                }
            }
            else if (_fixedSid == 18)
            {
                mode = Build.factory.newSample(_fixedSid) as Build;
                mode.setIndex(_fixedIndex);
                mode.setLevel(0);
                WindowBarracks1 wo = WindowManager.openWindow("WindowTrainingCamp", WindowManager.getWindow("WindowUI")) as WindowBarracks1;
                wo.setMode(mode);
            }
            else
            {
                // Any other sid opens the creation window for this position and advances the guide
                // steps listed.
                Log.debug("_fixedSid=" + _fixedSid);
                WindowBuildCreate window = WindowManager.openWindow("WindowBuildCreate", WindowManager.getWindow("WindowUI")) as WindowBuildCreate;
                window._fixedIndex = _fixedIndex;
                NGUIPosition.ContinueGuide(new int[] { 20, 23, 26 });
            }
        }
        else
        {
            // For an unbuilt building in a function slot, result 2 blocks the click. The tip shows
            // the unlock level for one more of that sid; for example, owning one asks for the
            // level of the second.
            if (_index < Player.self.getManorBases().getFunctionBuilds().Length)
            {
                if (mode.getLevel() == 0)
                {
                    int nums = Player.self.getManorBases().getFunctionBuildNums(mode.getSid());
                    if (Player.self.getManorBases().checkAddFunctionBuild(mode, mode.getSid(), mode.getIndex(), Build.getBuildType(mode.getSid()), Player.self) == 2)
                    {
                        Tips.show(Translator.trans("create build error,error7", title.text, Player.self.getManorBases().getUnlockLevel(mode.getSid(), nums + 1) + ""));
                        return;
                    }
                }

            }
            // The requirement is checked against the level of function building 0. Sid 7 is
            // skipped here and checked again below with its own tip.
            if (mode.getManorLimitLevel() > Player.self.getManorBases().getFunctionBuild(0).getLevel() && mode.getSid() != 7)
            {
                Tips.show(Translator.trans("create build error,error7", title.text, mode.getManorLimitLevel() + ""));
                return;
            }
            // Keeps _fixedSid in step with the building actually clicked.
            _fixedSid = mode.getSid();

            if (mode.getSid() == 1)
            {

                mode.setIndex(_fixedIndex);
                WindowOffice wo = WindowManager.openWindow("WindowOffice", WindowManager.getWindow("WindowUI")) as WindowOffice;
                wo.setMode(mode);
                NGUIPosition.ContinueGuide(new int[] { 37 });
            }
            else if (mode.getSid() == 2)
            {
                mode.setIndex(_fixedIndex);
                WindowBarracks1 wo = WindowManager.openWindow("WindowBarracks1", WindowManager.getWindow("WindowUI")) as WindowBarracks1;
                //新手引导
                if (Player.self.getLogoutTime() == 0 && WindowBeginnerGuide.isStartGride && GameObject.FindWithTag("windowbeginguide") != null)
                {
                    // With no barracks built yet, the guide is forced back to step 1.
                    if (Player.self.getManorBases().getFunctionBuildNums(2) < 1)
                    {
                        Player.self.setLogoutTime(0);
                        WindowBeginnerGuide.a = 1;
                        WindowBeginnerGuide.isStartGride = true;
                    }


                    WindowBeginnerGuide window = GameObject.FindWithTag("windowbeginguide").GetComponent<WindowBeginnerGuide>();
                    // Step 1 moves the highlight area under the guide's main parent before
                    // advancing; step 3 only advances.
                    if (WindowBeginnerGuide.a == 1)
                    {

                        NGUIPosition.ChangeMyPartent(window.selectAreaGameObject, window.mainParents.gameObject);
                        NGUIPosition.isnext = true;
                    }
                    else if (WindowBeginnerGuide.a == 3)
                    {
                        NGUIPosition.isnext = true;
                    }
                }
                wo.setMode(mode);
            }
            else if (mode.getSid() == 3)
            {
                TechnologyBuild technologyBuild = mode as TechnologyBuild;
                technologyBuild.setIndex(_fixedIndex);
                WindowScience ws = WindowManager.openWindow("WindowScience", WindowManager.getWindow("WindowUI")) as WindowScience;
                ws.setMode(technologyBuild);
            }
            else if (mode.getSid() == 4)
            {
                mode.setIndex(_fixedIndex);
                WindowWarehouse ww = WindowManager.openWindow("WindowWarehouse", WindowManager.getWindow("WindowUI")) as WindowWarehouse;
                ww.setMode(mode);
            }
            else if (mode.getSid() == 5)
            {
                mode.setIndex(_fixedIndex);
                WindowMagic wo = WindowManager.openWindow("WindowMagic", WindowManager.getWindow("WindowUI")) as WindowMagic;
                wo.setMode(mode);

                // If the rune guide is running on the UI camera's RunFunctionGuide, opening this
                // window moves it to its next step; sids 7 and 14 do the same for their own
                // guides.
                if (GameObject.FindWithTag("uiCamera") != null)
                {
                    RunFunctionGuide mWindowBeginnerGuide = GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
                    if (mWindowBeginnerGuide.IsRuneGuide)
                    {
                        mWindowBeginnerGuide.IsNext = true;
                    }
                }

            }
            else if (mode.getSid() == 6)
            {
                mode.setIndex(_fixedIndex);
                WindowMoney wo = WindowManager.openWindow("WindowMoney", WindowManager.getWindow("WindowUI")) as WindowMoney;
                wo.setMode(mode);
            }
            else if (mode.getSid() == 7)
            {
                if (mode.getManorLimitLevel() > Player.self.getManorBases().getFunctionBuild(0).getLevel())
                {
                    Tips.show(Translator.trans("Window Tavern desc1", mode.getManorLimitLevel() + ""));
                    return;
                }
                mode.setIndex(_fixedIndex);
                WindowTavern wo = WindowManager.openWindow("WindowTavern", WindowManager.getWindow("WindowUI")) as WindowTavern;
                wo.setMode(mode);

                if (GameObject.FindWithTag("uiCamera") != null)
                {
                    RunFunctionGuide mWindowBeginnerGuide = GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
                    if (mWindowBeginnerGuide.IsTavernGuide)
                    {
                        mWindowBeginnerGuide.IsNext = true;
                    }
                }
            }
            else if (mode.getSid() == 8)
            {
                mode.setIndex(_fixedIndex);
                WindowFarm wo = WindowManager.openWindow("WindowFarm", WindowManager.getWindow("WindowUI")) as WindowFarm;
                wo.setMode(mode);
            }
            else if (mode.getSid() == 9)
            {
                mode.setIndex(_fixedIndex);
                WindowWood wo = WindowManager.openWindow("WindowWood", WindowManager.getWindow("WindowUI")) as WindowWood;
                wo.setMode(mode);
            }
            else if (mode.getSid() == 10)
            {
                mode.setIndex(_fixedIndex);
                WindowLeather wo = WindowManager.openWindow("WindowLeather", WindowManager.getWindow("WindowUI")) as WindowLeather;
                wo.setMode(mode);
            }
            else if (mode.getSid() == 11 || mode.getSid() == 12 || mode.getSid() == 15 || mode.getSid() == 16 || mode.getSid() == 17)
            {
                mode.setIndex(_fixedIndex);
                WindowIron wo = WindowManager.openWindow("WindowIron", WindowManager.getWindow("WindowUI")) as WindowIron;
                wo.setMode(mode);
            }
            else if (mode.getSid() == 13)
            {
                long unionid = Player.self.getManorBases().getUnionId();
                if (unionid == 0)//申请军团
                {
                    WindowManager.openWindow("WindowUnion_Apply", WindowManager.getWindow("WindowUI"));
                }
                else
                {
                    WindowManager.openWindow("WindowUnion", WindowManager.getWindow("WindowUI"));
                }
            }
            else if (mode.getSid() == 14)
            {
                mode.setIndex(_fixedIndex);
                WindowAthletics wo = WindowManager.openWindow("WindowAthletics", WindowManager.getWindow("WindowUI")) as WindowAthletics;
                wo.setMode(mode);

                if (GameObject.FindWithTag("uiCamera") != null)
                {
                    RunFunctionGuide mWindowBeginnerGuide = GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
                    if (mWindowBeginnerGuide.IsPowCamp)
                    {
                        mWindowBeginnerGuide.IsNext = true;
                    }
                }
            }
            else if (mode.getSid() == 18)
            {
                mode.setIndex(_fixedIndex);
                WindowTrainingCamp wo = WindowManager.openWindow("WindowTrainingCamp", WindowManager.getWindow("WindowUI")) as WindowTrainingCamp;
                // The training camp window takes the building through setData, not setMode.
                wo.setData(mode);
            }
            else if (mode.getSid() == 19)
            {
                // Sid 19 opens its window without passing the building.
                WindowManager.openWindow("WindowMagicTowers", WindowManager.getWindow("WindowUI"));
            }

        }

    }
    /// <summary>
    /// 新手指导
    /// </summary>

    IEnumerator StartSelectArea(float time, WindowBarracks1 window)
    {

        // The guide component is found before the wait; after time seconds the guide's highlight
        // area is moved onto the window's add button.
        WindowBeginnerGuide windowBeginGuide = GameObject.FindWithTag("windowbeginguide").GetComponent<WindowBeginnerGuide>();
        yield return new WaitForSeconds(time);
        NGUIPosition.ChangeParent1(windowBeginGuide.selectAreaGameObject, window.buttonAdd.gameObject, 0, 0, false);
    }

    public void OnDrag(Vector2 delta)
    {
        // Marks the touch as a drag so the click that ends it is ignored, then hands the drag
        // delta to the current scene.
        effectiveClick = false;
        SceneManager.instance.getScene().change(delta, 3018);

    }
    public void OpenWindows()
    {

    }

    public void setShaderVisible(bool visible, float alpha)
    {
        // Shows or hides the shadow sprite and sets its transparency.
        shader.gameObject.SetActive(visible);
        shader.alpha = alpha;

    }
    public void fixView()
    {
        // Named after the index padded to three digits; index 7 becomes "007".
        this.name = mode.getIndex().ToString("D3");
        title.text = mode.getName();
        view.spriteName = mode.getStyle();
        view.MakePixelPerfect();
        // The collider is 80% of the sprite size set by MakePixelPerfect, so it tracks each
        // building's artwork.
        GetComponent<BoxCollider>().size = new Vector3(view.transform.localScale.x * 0.8f, view.transform.localScale.y * 0.8f, 1);
        setNumLevel(mode.getLevel() + "");
        // The name plate stays hidden until the building is above level 0.
        nameObj.SetActive(!(mode.getLevel() == 0));
        if (isEffect)
        {
            // Animated buildings take their frames from sprites whose names start with the
            // building's style.
            view.transform.GetComponent<UISpriteAnimation>().enabled = true;
            view.transform.GetComponent<UISpriteAnimation>().namePrefix = mode.getStyle();
        }
    }
    bool iseffect = false;
    public bool isEffect
    {
        // Needs mode to be set; true when the building's name equals any entry of effectNames.
        get
        {
            iseffect = false;
            for (int j = 0; j < effectNames.Length; j++)
            {
                if (mode.getName().Equals(effectNames[j]))
                {
                    iseffect = true;
                }
            }
            return iseffect;
        }
    }
    public void fixeShader(BuildViewVO vo)
    {

        // Only slots whose record has shadow data show a shadow, using the building style plus
        // "_shadow" placed at the record's shadow position.
        if (vo.hasShader)
        {
            float alpha = mode.getLevel() == 0 ? 0.5f : 1;
            shader.spriteName = mode.getStyle() + "_shader";
            shader.MakePixelPerfect();
            shader.transform.localPosition = vo.getShaderPostion();
            shader.alpha = 1.5f;
            shader.gameObject.SetActive(true);
        }
        else
        {
            shader.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Skeletal animations for the science, barracks and magic buildings, switched on and played by
    /// setStatePrefix.
    /// </summary>
    public SmoothMoves.BoneAnimation smmBoneScience;
    public SmoothMoves.BoneAnimation smmBoneBarrack;
    public SmoothMoves.BoneAnimation smmBoneMagic;
    /** 创建首座兵营的骨骼动画的图片*/

    public GameObject barrackSrpiteObj;
    public UISprite barrackSprite;
	
    /// <summary>
    /// Used for soldier recruiting: it shows barrackSprite with the soldier's head style and leaves
    /// the bone animations as they are.
    /// </summary>
    public void setStatePrefix(string statePrefix,string style)
    {
        barrackSrpiteObj.SetActive(true);
        barrackSprite.spriteName = style;
    }
    public void setStatePrefix(string statePrefix)
    {
        // The empty prefix hides all three animations and the barrack sprite. "science", "magic"
        // and "barrack01" to "barrack03" show and play a clip, while "magic1" to "magic3" hide the
        // magic animation. Showing one animation does not hide the others.
        if (statePrefix == string.Empty)
        {
            smmBoneScience.gameObject.SetActive(false);
            smmBoneBarrack.gameObject.SetActive(false);
            smmBoneMagic.gameObject.SetActive(false);
            barrackSrpiteObj.SetActive(false);
        }
        else if (statePrefix == "science")
        {
            smmBoneScience.gameObject.SetActive(true);
            smmBoneScience.Play("Science");
        }
        else if (statePrefix == "magic")
        {
            smmBoneMagic.gameObject.SetActive(true);
            smmBoneMagic.Play("magic0");
        }
        else if (statePrefix == "magic1")
        {
            smmBoneMagic.gameObject.SetActive(false);
        }
        else if (statePrefix == "magic2")
        {
            smmBoneMagic.gameObject.SetActive(false);
        }
        else if (statePrefix == "magic3")
        {
            smmBoneMagic.gameObject.SetActive(false);
        }
        else if (statePrefix == "barrack01")
        {
            smmBoneBarrack.gameObject.SetActive(true);
            smmBoneBarrack.Play("01");
        }
        else if (statePrefix == "barrack02")
        {
            smmBoneBarrack.gameObject.SetActive(true);
            smmBoneBarrack.Play("02");
        }
        else if (statePrefix == "barrack03")
        {
            smmBoneBarrack.gameObject.SetActive(true);
            smmBoneBarrack.Play("03");
        }
    }
    /// <summary>
    /// Last seen counts of props 11, 13 and 12. They start at 0, so the first check with any
    /// nonzero count reports a change.
    /// </summary>
    private int initRedProp;
    private int initBlueProp;
    private int initGreenProp;
    private bool isDiamonUpdate()
    {
        // Order is prop 11, 13, 12, matching the red, blue and green fields.
        int[] no = new int[3] { 0, 0, 0 };
        no[0] = Player.self.getBundle().getPropCount(11);
        no[1] = Player.self.getBundle().getPropCount(13);
        no[2] = Player.self.getBundle().getPropCount(12);

        if (no[0] != initRedProp || no[1] != initBlueProp || no[2] != initGreenProp)
        {
            initRedProp = no[0];
            initBlueProp = no[1];
            initGreenProp = no[2];
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Returns 0 when all three counts are 0, and 1, 2 or 3 for the largest of props 11, 13 or 12.
    /// Equal positive counts give a random pick, since Random.Range(1, 4) returns 1 to 3. Ties go
    /// to the later one: (5, 5, 2) gives 2, and (3, 1, 3) gives 3.
    /// </summary>
    private int ShowDiamond()
    {
        int[] no = new int[3] { 0, 0, 0 };
        no[0] = Player.self.getBundle().getPropCount(11);
        no[1] = Player.self.getBundle().getPropCount(13);
        no[2] = Player.self.getBundle().getPropCount(12);
        int max = 0;
        if (no[0] == no[1] && no[1] == no[2] && no[0] > 0)
        {
            max = UnityEngine.Random.Range(1, 4);
        }
        else if (no[0] == no[1] && no[1] == no[2] && no[0] == 0)
        {
            max = 0;
        }
        else
        {
            max = no[0] > no[1] ? 1 : 2;
            if (max == 1)
            {
                max = no[0] > no[2] ? 1 : 3;
            }
            else if (max == 2)
            {
                max = no[1] > no[2] ? 2 : 3;
            }
        }
        return max;
    }
    /// <summary>
    /// Only function slots are synced; barracks, training camp, science and altar buildings set an
    /// animation, and other sids change nothing.
    /// </summary>
    public void syncState()
    {//同步建筑数据
        if (_index < ManorBases.FUNCTION_LENGTH)
        {//功能性建筑
            switch (mode.getSid())
            {
                case 2://兵营
                    Barracks barracks = mode as Barracks;
                    SoldierQueue queue = barracks.getQueue();
                    SoldierTask[] soldierTasks = queue.getSoldierTask();
                    SoldierTrainTask[] soldierTrainTasks = queue.getSoldierTrainTask();
                    // With no recruit and no training tasks, everything is hidden.
                    if ((soldierTasks == null || soldierTasks.Length <= 0) && (soldierTrainTasks == null || soldierTrainTasks.Length <= 0))
                    {//当兵营队列里没有任务时设置动画为stand
                        setStatePrefix(string.Empty);
                    }
                    else if (soldierTasks != null && soldierTasks.Length > 0)
                    {
                        // Only the first recruit task counts. Footmen, bowmen and cavalry map to
                        // barrack01, 02 and 03, and any other type falls back to 01. Each passes
                        // the soldier's head style to the two-argument overload.
                        int sSid = soldierTasks[0].getRecruitSid();
                        Soldier itemSoldier = Soldier.factory.newSample(sSid) as Soldier;
                        if (itemSoldier.getType() == Soldier.FOOTMEN)
                        {
                            setStatePrefix("barrack01", itemSoldier.getHeadStyle());
                        }
                        else if (itemSoldier.getType() == Soldier.BOWMEN)
                        {
                            setStatePrefix("barrack02", itemSoldier.getHeadStyle());
                        }
                        else if (itemSoldier.getType() == Soldier.CAVALRYMEN)
                        {
                            setStatePrefix("barrack03", itemSoldier.getHeadStyle());
                        }
                        else
                        {
                            setStatePrefix("barrack01", itemSoldier.getHeadStyle());
                        }
                    }
                    else
                    {
                        // Training tasks without recruit tasks only hide the barrack sprite.
                        barrackSrpiteObj.SetActive(false);
                    }
                    break;
                case 18://训练场
                    TrainingCamp trainingCamp = mode as TrainingCamp;
                    SoldierTrainQueue trainingCamerqueue = trainingCamp.getQueue();
                    SoldierTrainTask[] arraySoldierTask = trainingCamerqueue.getSoldierTrainTask();
                    if (arraySoldierTask == null || arraySoldierTask.Length <= 0)
                    {//当训练场队列里没有任务时设置动画为stand
                        setStatePrefix(string.Empty);
                    }
                    else if (arraySoldierTask != null && arraySoldierTask.Length > 0)
                    {
                        // The first training task's soldier type picks the sprite the same way as
                        // in the barracks.
                        int sSid = arraySoldierTask[0].getTrainSid();
                        Soldier itemSoldier = Soldier.factory.newSample(sSid) as Soldier;
                        if (itemSoldier.getType() == Soldier.FOOTMEN)
                        {
                            setStatePrefix("barrack01", itemSoldier.getHeadStyle());
                        }
                        else if (itemSoldier.getType() == Soldier.BOWMEN)
                        {
                            setStatePrefix("barrack02", itemSoldier.getHeadStyle());
                        }
                        else if (itemSoldier.getType() == Soldier.CAVALRYMEN)
                        {
                            setStatePrefix("barrack03", itemSoldier.getHeadStyle());
                        }
                        else
                        {
                            setStatePrefix("barrack01", itemSoldier.getHeadStyle());
                        }
                    }
                    else
                    {
                        barrackSrpiteObj.SetActive(false);
                    }
                    break;
                case 3://科技馆
                    TechnologyBuild technologyBuild = mode as TechnologyBuild;
                    TechnologyQueue technologyQueue = technologyBuild.getQueue();
                    // The science animation plays while the technology queue has running tasks.
                    if (technologyQueue.getRunSize() <= 0)
                    {
                        setStatePrefix(string.Empty);
                    }
                    else
                    {
                        setStatePrefix("science");
                    }
                    break;
                case 5://魔法阵
                    Altar altar = mode as Altar;
                    ManaBookQueue manaBookQueue = altar.getQueue();
                    // An idle altar shows "magic" plus the ShowDiamond result, or nothing when
                    // that result is 0; a busy altar plays "magic".
                    if (manaBookQueue.getRunSize() <= 0)
                    {
                        if (ShowDiamond() > 0)
                        {
                            string Str = "magic" + ShowDiamond();
                            setStatePrefix(Str);
                        }
                        else
                            setStatePrefix(string.Empty);

                    }
                    else
                    {
                        setStatePrefix("magic");
                    }
                    break;
            }
        }

    }
}
