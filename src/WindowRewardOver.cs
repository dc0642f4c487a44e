/*
 * Shows rewards when a task ends. It builds the same cells from award as WindowReward, but
 * stretches two backgrounds and moves the OK button down for each row past the first. A change
 * event of type 2004 closes the window through its close button and shows the award as a tip.
 */
using UnityEngine;

public class WindowRewardOver : NGUI_windowBase
{
    public const int CELL_HEIGHT = 100;
    public const int BACKGROUND1_HEIGHT = 560;
    public const int BACKGROUND2_HEIGHT = 346;
    /// <summary>
    /// Y position of the OK button for a single row of cells; update moves it down 100 for each
    /// extra row.
    /// </summary>
    public const int BUTTON_Y = -206;

    private Award _award;
    public Award award
    {
        set { _award = value; update(); }
        get { return _award; }
    }

    private int _star;

    public GameObject awardContainer;
    public GameObject backGround1;
    public GameObject backGround2;
    public GameObject okButton;
    public WindowCloseButton closeButton;

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
    }

    public void SetData(Sample t)
    {
        if (t is Task)
        {
            Task t1 = t as Task;
        }
        else if (t is DailyTask)
        {
            DailyTask t1 = t as DailyTask;
        }
    }

    public override void change(object source, int type)
    {
        // Event 2004 sends OnClick to the close button, then shows the award's text as a tip.
        // base.change is not called, and all other types are dropped.
        if (type == 2004)
        {
            closeButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Tips.show(_award.toString());
        }
    }

    /// <summary>
    /// Uses the same cell build as WindowReward.update: the grid is cleared and rebuilt whenever
    /// award is set.
    /// </summary>
    public override void update()
    {
        if (_award == null)
        {
            return;
        }
        for (int i = awardContainer.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(awardContainer.transform.GetChild(i).gameObject);
        }

        int num = 0;

        int renownExp = award.getRenownExp();//声望、功勋
        int money = award.getMoney();//金钱
        int exp = award.getExp();//经验

        int food = award.getFood();
        int iron = award.getIron();
        int ginger = award.getGinger();
        int leather = award.getLeather();//皮革
        int wood = award.getWood();//木材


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

        props = award.getRandomProps();
        if (props != null)
        {
            num++;
            addGrid("icon_prop_random", 1);
        }

        ChangeAttributeEffect[] effects = award.getNormalEffects();
        if (effects != null)
        {
            for (int i = 0; i < effects.Length; i++)
            {
                num++;
                addGrid(effects[i].getStyle(), 1);
            }
        }

        effects = award.getRandomEffects();
        if (effects != null)
        {
            num++;
            addGrid("icon_money", 1);
        }

        // Five cells give ceil(5/3) - 1 = 1 extra row; zero cells give -1, which the next line
        // clamps to 0.
        float backHeight = Mathf.Ceil((float)num / 3) - 1;
        backHeight = backHeight > 0 ? backHeight : 0;

        // With one extra row, backGround1 becomes 560 + 100 = 660 and backGround2 becomes 346 +
        // 100 = 446.
        backGround1.transform.localScale = new Vector3(backGround1.transform.localScale.x, BACKGROUND1_HEIGHT + (int)backHeight * CELL_HEIGHT, backGround1.transform.localScale.z);
        backGround2.transform.localScale = new Vector3(backGround2.transform.localScale.x, BACKGROUND2_HEIGHT + (int)backHeight * CELL_HEIGHT, backGround2.transform.localScale.z);
        // The button drops by the same 100 per row, e.g. -206 - 100 = -306 for one extra row.
        okButton.transform.localPosition = new Vector3(okButton.transform.localPosition.x, BUTTON_Y - backHeight * 100, okButton.transform.localPosition.z);

    }

    /// <summary>
    /// Creates one GridAward cell under awardContainer at the local origin, in the same way as
    /// WindowReward's helpers.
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
