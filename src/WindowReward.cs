/*
 * Fills a task reward window. SetData writes the task name, description, progress text and stars,
 * while assigning award rebuilds the reward cells. Each rebuild destroys the old cells in
 * awardContainer. It then adds one cell for every positive resource amount, every normal prop and
 * every normal effect, plus a single cell for random props and one for random effects. The four
 * backgrounds then stretch by CELL_HEIGHT for every row past the first, counting three cells per
 * row.
 */
using UnityEngine;

public class WindowReward : NGUI_windowBase
{
    /// <summary>
    /// Base heights of the four backgrounds for a single row of cells; update adds CELL_HEIGHT for
    /// each extra row.
    /// </summary>
    public const int BACKGROUND1_HEIGHT = 445;
    public const int BACKGROUND2_HEIGHT = 113;
    public const int BACKGROUND3_HEIGHT = 312;
    public const int BACKGROUND4_HEIGHT = 352;
    public const int CELL_HEIGHT = 100;

    public UILabel taskNameLabel;
    public UILabel stepLabel;
    public UILabel starNumLabel;
    public UILabel desLabel;
    public Transform starRoot;
    public GameObject awardContainer;
    public GameObject backGround1;
    public GameObject backGround2;
    public GameObject backGround3;
    public GameObject backGround4;
    public GameObject backGourndContent2;


    private Award _award;
    public Award award
    {
        // Assigning a value rebuilds the reward grid at once.
        set { _award = value; update(); }
        get { return _award; }
    }

    public override void update()
    {
        // With no award yet, the grid and backgrounds are left untouched.
        if (_award == null)
        {
            return;
        }
        // Children are walked from last to first so that destroying one doesn't shift the indexes
        // still to visit. DestroyImmediate removes them before the new cells are added.
        for (int i = awardContainer.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(awardContainer.transform.GetChild(i).gameObject);
        }

        // Counts the cells created; the background height depends on it.
        int num = 0;

        int renownExp = award.getRenownExp();//声望、功勋
        int money = award.getMoney();//金钱
        int exp = award.getExp();//经验

        int food = award.getFood();
        int iron = award.getIron();
        int ginger = award.getGinger();
        int leather = award.getLeather();//皮革
        int wood = award.getWood();//木材


        // Only positive amounts get a cell, and each one is shown with a fixed sprite name.
        if (renownExp > 0) { num++; addGrid("icon_renown", renownExp); }
        if (money > 0) { num++; addGrid("icon_money", money); }
        if (exp > 0) { num++; addGrid("icon_exp", exp); }
        if (food > 0) { num++; addGrid("icon_food", food); }
        if (iron > 0) { num++; addGrid("icon_iron", iron); }
        if (ginger > 0) { num++; addGrid("icon_vigor", ginger); }
        if (leather > 0) { num++; addGrid("icon_leather", leather); }
        if (wood > 0) { num++; addGrid("icon_wood", wood); }

        Prop[] props = award.getNormalProps();
        if (props != null)
        {
            for (int i = 0; i < props.Length; i++)
            {
                num++;
                addGrid(props[i], props[i].getNums());
            }
        }

        // Random props show as one placeholder cell with amount 1, however many the array holds,
        // even an empty array, as long as it isn't null.
        props = award.getRandomProps();
        if (props != null)
        {
            num++;
            addGrid("icon_prop_random", 1);
        }

        // Each normal effect gets its own cell, using its style as the sprite name.
        ChangeAttributeEffect[] effects = award.getNormalEffects();
        if (effects != null)
        {
            for (int i = 0; i < effects.Length; i++)
            {
                num++;
                addGrid(effects[i].getStyle(), 1);
            }
        }

        // Random effects collapse into one cell, like random props, shown with the money sprite.
        effects = award.getRandomEffects();
        if (effects != null)
        {
            num++;
            addGrid("icon_money", 1);
        }

        // Counts the rows of three past the first. 7 cells give ceil(7/3) - 1 = 2 extra rows and 3
        // cells give 0. 0 cells give -1, which the next line clamps to 0.
        float backHeight =Mathf.Ceil((float)num / 3)-1;
        backHeight =  backHeight > 0 ? backHeight : 0;

        // Each background's y scale becomes its base height plus 100 per extra row, e.g. 445 + 2 *
        // 100 = 645 for seven cells; x and z keep their values.
        backGround1.transform.localScale = new Vector3(backGround1.transform.localScale.x, BACKGROUND1_HEIGHT + (int)backHeight * CELL_HEIGHT, backGround1.transform.localScale.z);
        backGround2.transform.localScale = new Vector3(backGround2.transform.localScale.x, BACKGROUND2_HEIGHT + (int)backHeight * CELL_HEIGHT, backGround2.transform.localScale.z);
        backGround3.transform.localScale = new Vector3(backGround3.transform.localScale.x, BACKGROUND3_HEIGHT + (int)backHeight * CELL_HEIGHT, backGround3.transform.localScale.z);
        backGround4.transform.localScale = new Vector3(backGround4.transform.localScale.x, BACKGROUND4_HEIGHT + (int)backHeight * CELL_HEIGHT, backGround4.transform.localScale.z);
    }

    public override void init()
    {
        base.init();
        // Registers for scene events; change only passes them on to the base class.
        SceneManager.instance.getScene().addListener(this);
    }

    public override void change(object source, int type)
    {
        base.change(source, type);
    }

    /// <summary>
    /// The description is set only for a Task or a DailyTask; for any other Sample, desLabel keeps
    /// its previous text.
    /// </summary>
    public void SetData(string taskname, CurTaskState state, int star, Sample task)
    {
        if (task is Task)
        {
            Task t = task as Task;
            desLabel.text = t.getDescription();
        }
        else if (task is DailyTask)
        {
            DailyTask t = task as DailyTask;
            desLabel.text = t.getDescription();
        }

        taskNameLabel.text = taskname;

        string stepStr = string.Empty;
        // Each of the three states maps to its own translated step text. Any other state leaves
        // only the WindowRewardStep prefix.
        if (state == CurTaskState.NoStart)
        {
            stepStr = Translator.trans("WindowReward2");
        }
        else if (state == CurTaskState.HasBegin)
        {
            stepStr = Translator.trans("WindowReward1");
        }
        else if (state == CurTaskState.Over)
        {
            stepStr = Translator.trans("WindowReward0");
        }
        stepStr = Translator.trans("WindowRewardStep") + stepStr;
        stepLabel.text = stepStr;
        // A negative star count hides the star row by shrinking it to 0.001 scale rather than
        // deactivating it; 0 or more shows the count.
        if (star >= 0)
        {
            starRoot.localScale = Vector3.one;
            starNumLabel.text = star.ToString();
        }
        else
        {
            starRoot.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        }
    }
    /// <summary>
    /// Same as the other overload, except that any state other than NoStart shows progress as
    /// num/maxNum, e.g. 3 and 10 give "3/10".
    /// </summary>
    public void SetData(string taskname, CurTaskState state, int star, Sample task, int num, int maxNum)
    {
        if (task is Task)
        {
            Task t = task as Task;
            desLabel.text = t.getDescription();
        }
        else if (task is DailyTask)
        {
            DailyTask t = task as DailyTask;
            desLabel.text = t.getDescription();
        }
        
        
        taskNameLabel.text = taskname;

        string stepStr = string.Empty;
        if (state == CurTaskState.NoStart)
        {
            stepStr = Translator.trans("WindowReward2");
        }
        else
        {
            stepStr = num+"/"+ maxNum;
        }
        stepStr = Translator.trans("WindowRewardStep") + stepStr;
        stepLabel.text = stepStr;
        if (star >= 0)
        {
            starRoot.localScale = Vector3.one;
            starNumLabel.text = star.ToString();
        }
        else
        {
            starRoot.localScale = new Vector3(0.001f, 0.001f, 0.001f);
        }
    }

    /// <summary>
    /// Loads one GridAward cell, sets its sprite by name and its amount through
    /// StringKit.intToThousand, and parents it to awardContainer at the local origin. Nothing here
    /// arranges the cells.
    /// </summary>
    private void addGrid(string spriteName, int amount)
    {
        Log.debug("1:" + spriteName + "," + amount);
        GameObject obj = ResourceManager.instance.creatGameObject("scenes/SceneMission/GridAward");
        obj.GetComponent<GridAward>().icon.spriteName = spriteName;
        obj.GetComponent<GridAward>().amount.text = StringKit.intToThousand(amount);
        obj.transform.parent = awardContainer.transform;
        obj.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Prop variant: the icon's IconGrid shows the prop itself instead of a sprite name.
    /// </summary>
    private void addGrid(Prop prop, int amount)
    {
        Log.debug("2:" + prop.getName() + "," + amount);
        GameObject obj = ResourceManager.instance.creatGameObject("scenes/SceneMission/GridAward");
        obj.GetComponent<GridAward>().icon.GetComponent<IconGrid>().prop = prop;
        obj.GetComponent<GridAward>().amount.text = StringKit.intToThousand(amount);
        obj.transform.parent = awardContainer.transform;
        obj.transform.localPosition = Vector3.zero;
    }
}

/// <summary>
/// Serializable, so Unity can store this icon and label pair in inspector fields.
/// </summary>
[System.Serializable]
public class RewardIcon
{
    public UISprite icon;
    public UILabel numLable;
}
