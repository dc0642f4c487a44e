/*
 * Drives the window for placing a new building. init fills the description and time labels of
 * three production buildings from factory samples, and change reacts to numbered UI events. A type
 * 48–51 event creates a Build sample for the chosen kind and binds it to the slot index read from
 * BuildManager's selected view. It then switches to the requirement panel that initXBOX builds by
 * comparing costs with the manor's stock. Type 54 passes the stored mode to BuildManager.addBuild,
 * while types 43 and 14 clear mode and return to a list panel.
 */
using UnityEngine;

public class WindowBuildCreate : NGUI_windowBase
{
    /// <summary>
    /// Build picked by the last 48/49/50/51 event; set to null by 43 and 14, and read by the type
    /// 54 branch.
    /// </summary>
    public Build mode;
    public ManorBases manorBases;

    public UILabel[] labelDes;
    public UILabel[] labelTime;
    public UILabel desName;
    public UILabel desTime;
    public UISprite desIco;

    public UITable contentXBOX;
    public UITable contentbuliding;

    public GameObject guideFoodTarget;
    public GameObject guideWoodTarget;
    public GameObject guideLeathTarget;

    /// <summary>
    /// need[i] and have[i] form one row each: 0 office level, 1 money, 2 iron, 3 food, 4 wood, 5
    /// leather; initXBOX fills both.
    /// </summary>
    [HideInInspector] public int[] need = new int[6];
    [HideInInspector] public int[] have = new int[6];

    public GameObject leftGroup;
    public GameObject boxGroup;
    public GameObject rightGroup;

    /// <summary>
    /// Copied from BuildManager's selected view at the start of every change call, before any
    /// branch uses it.
    /// </summary>
    [HideInInspector] public int _fixedIndex=0;

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        manorBases = Player.self.getManorBases();
        changeTable(1);
        // Each label shows the sample's output at the manor level times 60, plus its resource cap
        // with thousands separators; e.g. an output of 3 shows as "180". Samples 8, 9 and 10 are
        // paired with output indexes 5, 3 and 4.
        labelDes[1].text = Translator.trans("WindowFarm1", ((Build)Build.factory.getSample(8)).getOutput(5, Player.self.getManorBases().getLevel()) * 60 + "", StringKit.intToThousand(((Build)Build.factory.getSample(8)).getResourceMax(5, Player.self.getManorBases().getLevel())));
        labelDes[2].text = Translator.trans("WindowWood1", ((Build)Build.factory.getSample(9)).getOutput(3, Player.self.getManorBases().getLevel()) * 60 + "", StringKit.intToThousand(((Build)Build.factory.getSample(9)).getResourceMax(3, Player.self.getManorBases().getLevel())));
        labelDes[3].text = Translator.trans("WindowLeather1", ((Build)Build.factory.getSample(10)).getOutput(4, Player.self.getManorBases().getLevel()) * 60 + "", StringKit.intToThousand(((Build)Build.factory.getSample(10)).getResourceMax(4, Player.self.getManorBases().getLevel())));
        labelTime[1].text = getTime(8);
        labelTime[2].text = getTime(9);
        labelTime[3].text = getTime(10);
    }

    public override void change(object source,int type)
    {
        base.change(source,type);
        _fixedIndex = BuildManager.instance.selectView.fixedIndex;
        // Types 50, 48, 49 and 51 differ only in factory sample (6, 8, 9, 10), icon sprite and,
        // for 48/49/51, the guide step resumed (21, 24, 27).
        if (type == 50)
        {
            changeTable(3);
            mode = Build.factory.newSample(6) as Build;
            mode.setIndex(_fixedIndex);
            desName.text = mode.getName();
            desTime.text = DateKit.toString(mode.getUpLevelTime());
            desIco.spriteName = "icon_build_money";
            initXBOX(mode);
        }else if(type == 48)
        {
            changeTable(3);
            mode = Build.factory.newSample(8) as Build;
            mode.setIndex(_fixedIndex);
            desName.text = mode.getName();
            desTime.text = DateKit.toString(mode.getUpLevelTime());
            desIco.spriteName = "icon_build_fram";
            initXBOX(mode);
            NGUIPosition.ContinueGuide(new int[] {21});
        }
        else if (type == 49)
        {
            changeTable(3);
            mode = Build.factory.newSample(9) as Build;
            mode.setIndex(_fixedIndex);
            desName.text = mode.getName();
            desTime.text = DateKit.toString(mode.getUpLevelTime());
            desIco.spriteName = "icon_build_sawmill";
            initXBOX(mode);
            NGUIPosition.ContinueGuide(new int[] { 24 });
        }
        else if (type == 51)
        {
            changeTable(3);
            mode = Build.factory.newSample(10) as Build;
            mode.setIndex(_fixedIndex);
            desName.text = mode.getName();
            desTime.text = DateKit.toString(mode.getUpLevelTime());
            desIco.spriteName = "icon_build_leatherfactory";
            initXBOX(mode);
            NGUIPosition.ContinueGuide(new int[] { 27 });
        }
        else if (type == 43)
        {
            changeTable(1);
            mode = null;
        }
        else if (type == 14)
        {
            mode = null;
            // The sending button's GameObject name picks the list panel; any other name leaves the
            // panels as they are.
            if (((ButtonBase)source).gameObject.name == "buildButton1")
            {
                changeTable(1);
            }
            else if (((ButtonBase)source).gameObject.name == "buildButton2")
            {
                changeTable(2);
            }
        }
        else if (type == 54)
        {
            // The beginner-guide highlight is moved back to the guide's main parent only on a
            // first session with the guide running and its tagged object present, so FindWithTag
            // below does not return null.
            if (Player.self.getLogoutTime() == 0 && WindowBeginnerGuide.isStartGride && GameObject.FindWithTag("windowbeginguide") != null)
            {
                WindowBeginnerGuide windowBeginGuide = GameObject.FindWithTag("windowbeginguide").GetComponent<WindowBeginnerGuide>();
                NGUIPosition.ChangeParent1(windowBeginGuide.selectAreaGameObject, windowBeginGuide.mainParents.gameObject, 0, 0, false);
            }
            // Needs mode set by an earlier 48–51 event, since 43 and 14 set it to null.
            BuildManager.instance.addBuild(mode.getSid(), mode.getIndex(), name);
            NGUIPosition.ContinueGuide(new int[] { 22 ,25,28});
        }
    }

    /// <summary>
    /// Rebuilds the requirement rows for thisMode: old rows are destroyed, need/have are refilled,
    /// and one WindowBuildItem is made per nonzero need. The tick shows and the have label stays
    /// white only when need &lt;= have; e.g. need 500 money with 300 on hand gives a hidden tick
    /// and a red "300".
    /// </summary>
    public void initXBOX(Build thisMode)
    {
        foreach (Transform trans in contentXBOX.transform)
        {
            GameObject.Destroy(trans.gameObject);
        }

        // Rows of the cost table are picked by the build's level; columns 1–5 are read as money,
        // iron, wood, leather, food, so need[3] (food) comes from column 5.
        int[][] c = thisMode.getUpLevelConsumes();
        // The office row compares the build's own level with function build 0's level; a need of 0
        // drops the row.
        need[0] = thisMode.getLevel();
        have[0] = manorBases.getFunctionBuild(0).getLevel();

        need[1] = c[thisMode.getLevel()][1];
        have[1] = manorBases.getMoney();

        need[2] = c[thisMode.getLevel()][2];
        have[2] = manorBases.getIron();

        need[3] = c[thisMode.getLevel()][5];
        have[3] = manorBases.getFood();

        need[4] = c[thisMode.getLevel()][3];
        have[4] = manorBases.getWood();

        need[5] = c[thisMode.getLevel()][4];
        have[5] = manorBases.getLeather();

        for (int i = 0; i < 6; i++)
        {
            // Zero needs get no row, so the table lists only real costs.
            if (need[i] != 0)
            {
                WindowBuildItem r = (ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX")).GetComponent<WindowBuildItem>();
                r.transform.parent = contentXBOX.transform;
                r.transform.localPosition = new Vector3(0, 0, -10);
                r.transform.localScale = new Vector3(1, 1, 1);
                // Rows are named after their need index.
                r.gameObject.name = i + "";
                bool isResourceEnough = need[i] <= have[i];

                if (!isResourceEnough)
                {
                    r.okSprite.alpha = 0;
                }
                else
                {
                    r.okSprite.alpha = 1;
                }
                if (i == 0)
                {
                    r.kindLabel.text = Translator.trans("office");
                    r.needLabel.text = "LV." + need[i];
                    r.haveLabel.text = ColorKit.setLabelColor("LV." + have[i], isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_rank";
                }
                else if (i == 1)
                {
                    r.kindLabel.text = Translator.trans("money");
                    r.needLabel.text = StringKit.intToThousand(need[i]);
                    r.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_money";
                }
                else if (i == 2)
                {
                    r.kindLabel.text = Translator.trans("iron");
                    r.needLabel.text = StringKit.intToThousand(need[i]);
                    r.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_iron";
                }
                else if (i == 3)
                {
                    r.kindLabel.text = Translator.trans("food");
                    r.needLabel.text = StringKit.intToThousand(need[i]);
                    r.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_food";
                }
                else if (i == 4)
                {
                    r.kindLabel.text = Translator.trans("wood");
                    r.needLabel.text = StringKit.intToThousand(need[i]);
                    r.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_wood";
                }
                else if (i == 5)
                {
                    r.kindLabel.text = Translator.trans("leather");
                    r.needLabel.text = StringKit.intToThousand(need[i]);
                    r.haveLabel.text = ColorKit.setLabelColor(StringKit.intToThousand(have[i]), isResourceEnough ? UILabelColor.WHITE : UILabelColor.RED);
                    r.iconSprite.spriteName = "icon_ui_leather";
                }
            }
        }

        // Makes the UITable lay out the new children.
        contentXBOX.repositionNow = true;

    }

    /// <summary>
    /// Only empties contentXBOX; nothing is created.
    /// </summary>
    public void initBuliding()
    {
        foreach (Transform trans in contentXBOX.transform)
        {
            GameObject.Destroy(trans.gameObject);
        }
    }

    /// <summary>
    /// 1 shows leftGroup, 2 rightGroup, 3 boxGroup, hiding the other two; any other value changes
    /// nothing.
    /// </summary>
    void changeTable(int num)
    {
        switch (num)
        {
            case 1:
                leftGroup.SetActive(true);
                rightGroup.SetActive(false);
                boxGroup.SetActive(false);
                break;
            case 2:
                leftGroup.SetActive(false);
                rightGroup.SetActive(true);
                boxGroup.SetActive(false);
                break;
            case 3:
                leftGroup.SetActive(false);
                rightGroup.SetActive(false);
                boxGroup.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Formats the factory sample's upgrade time for build kind num with DateKit.
    /// </summary>
    public string getTime(int num)
    {
        string temp = DateKit.toString(((Build)Build.factory.getSample(num)).getUpLevelTime()); ;
        return temp;

    }
}
