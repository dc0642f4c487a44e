/*
 * Unity component that draws one map base from its Bases model and routes taps on it. update()
 * places the marker on the map grid, sets the label and sprites, colours manor names by owner and
 * union, and flags protected manors and garrisoned resource bases. A 3-second timer keeps the
 * protection sprite in step and removes itself once protection has passed. Clicks make the base
 * ArmyTaskManager's target and open the window for its kind; drags clear a static flag shared by
 * all views that OnClick checks.
 */
using UnityEngine;

public class BasesView : MonoBehaviour, TimerListener
{
    private Bases _mode;
    public UILabel label;
    public UISprite backGround;
    public UISprite garrisonSprite;
    public UISprite protectedSprite;
    public UIButton button;
    /// <summary>
    /// Static, so one drag on any view turns off clicks on all of them.
    /// </summary>
    public static bool effectiveClick = true;
    public  Bases mode
    {
        get
        {
            return _mode;
        }
        set
        {
            _mode = value;
        }
    }

    private ManorBases manorBases;
    private TimerEvent timeEvent;
    /// <summary>
    /// Every view registers the timer, but onTimer does nothing until update() has set manorBases.
    /// </summary>
    void Awake()
    {
        timeEvent = new TimerEvent(this, "baseviewTimer", 3000);
        TimerCenter.timerCenter.addEvent(timeEvent);
    }

    public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "baseviewTimer")
        {
            if (manorBases != null && protectedSprite != null && TimeKit.getSecondTime() <= manorBases.getProtectedEndTime())
            {
                protectedSprite.gameObject.SetActive(true);
            }
            else if (manorBases != null && protectedSprite != null)
            {
                protectedSprite.gameObject.SetActive(false);
                // Once protection has passed the timer is removed.
                TimerCenter.timerCenter.removeEvent(timeEvent);
            }
        }
    }

    public virtual void update()
    {
        // Hidden first so a resource base without a garrison shows nothing.
        garrisonSprite.gameObject.SetActive(false);
        backGround.spriteName = _mode.getStyle();
        label.text = _mode.getName() + " Lv." + _mode.getLevel();
        transform.localScale = new Vector3(1, 1, 1);
        // Grid to stage position, e.g. with a cell width of 40 and stage width of 960, x = 10
        // gives (10 + 2) * 40 - 480 = 0, then half a cell is added below.
        float x = (_mode.getX() + 2) * ConstantMap.MAP_RECT_WIDTH - ConstantStage.STAGE_STANDARD_WIDTH / 2f;
        float y = (_mode.getY() + 4) * ConstantMap.MAP_RECT_HEIGHT - ConstantStage.STAGE_STANDARD_HEIGHT / 2f;
        transform.localPosition = new Vector3(x + ConstantMap.MAP_RECT_WIDTH / 2, y + ConstantMap.MAP_RECT_HEIGHT / 2, -10);
        if (mode is ManorBases)
        {
            manorBases = (ManorBases)mode;
            // Manors drop the level text and show the name alone.
            label.text = _mode.getName();
            // 区分领地颜色
            long unionId = manorBases.getUnionId();
            // The owner check compares names; other manors are white with union id 0, blue in the
            // player's union, red otherwise.
            if (manorBases.getName() == Player.self.getName())
            {
                label.text = ColorKit.setLabelColor(label.text, UILabelColor.GREEN);
            }
            else
            {
                if (unionId == 0)
                {
                    label.text = ColorKit.setLabelColor(label.text, UILabelColor.WHITE);
                }
                else if (unionId == Player.self.getManorBases().getUnionId())
                {
                    label.text = ColorKit.setLabelColor(label.text, UILabelColor.BULE);
                }
                else
                {
                    label.text = ColorKit.setLabelColor(label.text, UILabelColor.RED);
                }
            }

            if (TimeKit.getSecondTime() <= manorBases.getProtectedEndTime())
            {
                protectedSprite.gameObject.SetActive(true);
            }
            else
            {
                protectedSprite.gameObject.SetActive(false);
            }
        }
        else if (mode is ResourceBases)
        {
            ResourceBases bases = (ResourceBases)mode;
            // A non-empty player name marks a garrison: the union icon for the player's own, the
            // enemy icon for anyone else's.
            if (!string.IsNullOrEmpty(bases.getPlayerName()))
            {
                garrisonSprite.gameObject.SetActive(true);
                if (bases.getPlayerName() == Player.self.getName())
                {
                    garrisonSprite.spriteName = "icon_ui_bases_union";
                }
                else
                {
                    garrisonSprite.spriteName = "icon_ui_bases_enemy";
                }
            }
        }
    }

    public void OnDrag(Vector2 delta)
    {
        effectiveClick = false;
        // Forwards the drag delta to the current scene as change 3018.
        SceneManager.instance.getScene().change(delta, 3018);
    }

    void OnClick()
    {
        if (!effectiveClick)
        {
            return;
        }
        // The target is stored before any window opens so attack actions from that window use this
        // base.
        ArmyTaskManager.instance.setTargetBase(_mode);
        if (mode is ManorBases)
        {
            WindowBasesInfo window = (WindowBasesInfo)WindowManager.openWindow("WindowBasesInfo");
            window.bases = mode;
            // The info window is opened first so the getBasesInfo reply finds it.
            ArmyTaskManager.instance.getBasesInfo(mode.getX(), mode.getY());
        }
        else if (mode is ResourceBases)
        {
            ResourceBases bases = (ResourceBases)mode;
            if (ArmyTaskManager.instance.isGarrison(bases))
            {
                windowReadyFight window = (windowReadyFight)WindowManager.openWindow("WindowArmy");
                // A base the player already garrisons opens the army window in state 2 and selects
                // its second tab.
                window.setState(2);
                window.tapContent.tapButtonList[1].OnClick();
            }
            else
            {
                WindowBasesInfo window = (WindowBasesInfo)WindowManager.openWindow("WindowBasesInfo");
                window.bases = mode;
                ArmyTaskManager.instance.getBasesInfo(mode.getX(), mode.getY());
            }
        }
        else if (mode is CastleBases)
        {
            WindowBattleCityInfo window = (WindowBattleCityInfo)WindowManager.openWindow("WindowBattleCityInfo");
            window.setData((CastleBases)mode);
        }
    }
}
