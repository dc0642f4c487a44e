/*
 * Drives the player's house window, which has three tab groups, character stat items refreshed
 * every frame and a scrolling list of buildings. init makes this window a listener of the scene
 * and of QueueTaskManager, and registers the stat items and panelSkill as listeners of this
 * window. GetBuildTask collects the buildings, sorts them and filters them, placing buildings with
 * a running upgrade task first, then copies them into buildTaskNums. That array feeds the scroller
 * row by row through UpdateRefereshData, and it is rebuilt when tab 2 is opened and on each
 * build-queue change.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class WindowPlayer : NGUI_windowBase
{
    /// <summary>
    /// Tab panels matched by index to buttons: groups[i] is shown when buttons[i] raises type 14,
    /// so buttons needs at least groups.Length entries.
    /// </summary>
    public GameObject[] groups;
    public NGUI_buttonBase[] buttons;
    public RoleItem roleItem;
    public DukeItem dukeItem;
    public RenownItem renownItem;
    public CaptainItem captainItem;
    public FeatsItem featsItem;
    public PanelSkill panelSkill;
    public UIGrid buildContent;
    public DietScrollerV playScroller;
    public NGUI_TapContentBase taps;
    public GameObject guideAddTarget;
    public GameObject guideUpTarget;
    public GameObject guideCloseTarget;
    BuildTaskLevel buildTask;
    /// <summary>
    /// Array copy of buildTasks; a scroller row index reads it directly, and its length sets the
    /// row count on first scroller setup.
    /// </summary>
    BuildTaskLevel[] buildTaskNums;

    /// <summary>
    /// Starts at -1, so the first click on tab 2 always builds the list, while repeated clicks on
    /// an already selected tab 2 do not.
    /// </summary>
    int curButtonIndex = -1;
    LinkedList<BuildTaskLevel> buildTasks = new LinkedList<BuildTaskLevel>();

    public override void change(object source, int type)
    {
        base.change(source, type);
        if (type == 14)
        {
            for (int i = 0; i < groups.Length; i++)
            {
                // A type-14 source that is not an NGUI_buttonBase makes this cast throw.
                if ((NGUI_buttonBase)source == buttons[i])
                {
                    groups[i].SetActive(true);
                    if(i==1)
                    {
                        NGUIPosition.ContinueGuide(new int[] { 32 });
                    }
                    // curButtonIndex still holds the previous tab here because it is updated only
                    // after this check.
                    if (i == 2 && i != curButtonIndex)
                    {
                        Log.info("click centre!");
                        InitBuildTabContent();
                    }
                    curButtonIndex = i;
                }
                else
                {
                    groups[i].SetActive(false);
                }
            }
        }
        // This check runs whether or not the type-14 branch ran, so a queue change rebuilds the
        // list even while another tab is visible.
        if (QueueTaskManager.queueTaskManager == source && type == QueueTaskManager.BUILD_CHANGE)
        {

            InitBuildTabContent();
        }

    }

    //进入玩家房屋界面第二个tab
    public void ClickCenter()
    {
        // Needs at least three groups and two tap buttons; the groups are set here and then taps
        // switches to the second page.
        groups[1].SetActive(true);
        groups[0].SetActive(false);
        groups[2].SetActive(false);
        taps.changeTapPage(taps.tapButtonList[1]);
    }

    public override void init()
    {
        // OnDestroy undoes the item, panelSkill and queue registrations made here.
        base.init();
        SceneManager.instance.getScene().addListener(this);
        addListener(roleItem);
        addListener(dukeItem);
        addListener(renownItem);
        addListener(captainItem);
        addListener(featsItem);

        panelSkill.init();
        addListener(panelSkill);
        QueueTaskManager.addChangeListener(this);
        taps.changeTapPage(taps.tapButtonList[0]);
    }

    protected override void begin()
    {
        // Building buildTaskNums here gives showBuild data before tab 2 is ever opened.
        base.begin();
        update();
        GetBuildTask();
    }

    public void showBuild()
    {

        QueueTaskManager.addChangeListener(this);
        // More than one child is taken to mean the scroller already has rows, so they are only
        // refreshed; otherwise it is set up with one row per entry in buildTaskNums.
        if (playScroller.transform.GetChildCount() > 1)
        {
            playScroller.updateDate();
        }
        else
        {
            playScroller.initScroll(UpdateRefereshData, buildTaskNums.Length);
        }

    }

    public override void update()
    {
        base.update();
        roleItem.update();
        dukeItem.update();
        renownItem.update();
        captainItem.update();
        featsItem.update();
    }
    public void Update()
    {
        update();
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        removeListener(roleItem);
        removeListener(dukeItem);
        removeListener(renownItem);
        removeListener(captainItem);
        removeListener(featsItem);
        removeListener(panelSkill);
        QueueTaskManager.removeChangeListener(this);
    }

    //建造是否有任务
    public BuildLevelUpTask BuildIsLevelUping(BuildLevelUpTask[] blut, Build build)
    {
        // A task matches only when both sid and index equal the building's; the first match is
        // returned, or null when none matches.
        foreach (BuildLevelUpTask but in blut)
        {
            Build bui = but.getBuild(Player.self.getManorBases());
            if ((bui.getSid() == build.getSid()) && (bui.getIndex() == build.getIndex()))
                return but;
        }
        return null;
    }

    //初始化建筑Tab列表
    public void InitBuildTabContent()
    {
        GetBuildTask();
        showBuild();
    }
    /// <summary>
    /// i is the scroller row and indexes buildTaskNums, so it must stay below that array's length.
    /// </summary>
    public void UpdateRefereshData(GameObject obj, int i)
    {
        WindowPlayer_Box2 bt = obj.GetComponent<WindowPlayer_Box2>();
        bt.SetData(buildTaskNums[i].Buildc, buildTaskNums[i].PlayWindow, buildTaskNums[i].TaskC);
    }
    /// <summary>
    /// 得到任务数组;
    /// </summary>
    void GetBuildTask()
    {
        Player player = Player.self;
        BuildQueue buildQueue = player.getManorBases().getBuildQueue();
        BuildLevelUpTask[] blut = buildQueue.getLevelUpBuild();

        Build[] builds = BuildManager.instance.getBuilds().ToArray();
        // BuildComparator sets the base order, and the AddFirst calls below reverse the order of
        // upgrading buildings: sorted A, B, C with B and C upgrading end up as C, B, A.
        SetKit.quickSort(builds, 0, builds.Length, new BuildComparator(), false);
        buildTasks = new LinkedList<BuildTaskLevel>();

        for (int i = 0; i < builds.Length; i++)
        {
            Build build = builds[i];

            int limitLevel = builds[i].getManorLimitLevel();
            // A building is skipped when its limit level is above the level of function building
            // 0; with that building at level 3, a limit of 5 is skipped and a limit of 3 is kept.
            if (Player.self.getManorBases().getFunctionBuild(0).getLevel() < limitLevel)
            {
                continue;
            }
            // These five building types never appear in the list.
            if (build.getType() == Build.ALTAR ||
                build.getType() == Build.UNION ||
                build.getType() == Build.TAVERN ||
                build.getType() == Build.POWCAMP ||
                build.getType() == Build.MAGICTOWER)
            {
                continue;
            }
            BuildLevelUpTask task = BuildIsLevelUping(blut, build);
            buildTask = new BuildTaskLevel(build, task, this);

            if (task != null)
            {
                buildTasks.AddFirst(buildTask);
            }
            else
            {
                buildTasks.AddLast(buildTask);
            }
           
            // The array is recopied after each insertion, so after the last kept building it
            // matches buildTasks in order and length.
            buildTaskNums = new BuildTaskLevel[buildTasks.Count];
            int k = 0;

            foreach (BuildTaskLevel b in buildTasks)
            {
                buildTaskNums[k] = b;
                k++;
            }

        }
    }

    /// <summary>
    /// Rebuilds the list and finds the building by sid and index; returns null when nothing
    /// matches.
    /// </summary>
    public Build getNewBuild(Build b)
    {
        // Rebuilding first makes the match come from the freshly gathered list.
        GetBuildTask();
        foreach (BuildTaskLevel bt in buildTaskNums)
        {
            if (bt.Buildc.getSid() == b.getSid() && bt.Buildc.getIndex() == b.getIndex())
                return bt.Buildc;
        }
        return null;
    }

    IEnumerator ContentCreate()//实例化建筑WindowPlayer_Box3
    {
        // Waits one frame, then creates a child per building directly under buildContent, using
        // the same filters as GetBuildTask.
        yield return null;
        QueueTaskManager.addChangeListener(this);

        Player player = Player.self;
        BuildQueue buildQueue = player.getManorBases().getBuildQueue();
        BuildLevelUpTask[] blut = buildQueue.getLevelUpBuild();

        Build[] builds = BuildManager.instance.getBuilds().ToArray();
        SetKit.quickSort(builds, 0, builds.Length, new BuildComparator(), false);

        MonoBehaviour temp = null;
        int index = 0;
        for (int i = 0; i < builds.Length; i++)
        {
            Build build = builds[i];
            int limitLevel = builds[i].getManorLimitLevel();
            if (Player.self.getManorBases().getFunctionBuild(0).getLevel() < limitLevel)
            {
                continue;
            }
            if (build.getType() == Build.ALTAR || 
                build.getType() == Build.UNION ||
                build.getType()==Build.TAVERN ||
                build.getType() == Build.POWCAMP ||
                build.getType() == Build.MAGICTOWER)
            {
                continue;
            }
            BuildLevelUpTask task = BuildIsLevelUping(blut, build);
            if (task != null)
            {
                WindowPlayer_Box3 button = ResourceManager.instance.creatGameObject("scenes/windows/player/WindowPlayer_Box3").GetComponent<WindowPlayer_Box3>();
                button.SetData(build, task, this);
                temp = button;
                index++;
            }
            else
            {
                WindowPlayer_Box button = ResourceManager.instance.creatGameObject("scenes/windows/player/WindowPlayer_Box").GetComponent<WindowPlayer_Box>();
                button.SetData(build, this);
                temp = button;
                index++;
            }
            // The name is the index in the sorted array, so skipped buildings leave gaps in the
            // names.
            temp.name = i.ToString();
            temp.transform.parent = buildContent.transform;
            temp.transform.localPosition = new UnityEngine.Vector3(0, 0, -2);
            temp.transform.localScale = new UnityEngine.Vector3(1, 1, 1);

        }
        // Makes the UIGrid lay out the new children.
        buildContent.repositionNow = true;

    }
}
