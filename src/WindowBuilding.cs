/*
 * Shows the scrollable city map. init spawns one BuildView per function build under container, and
 * drag deltas scaled by the scene scale pan the container. Every position passes through limitRe,
 * which clamps x and y so the map edges stay within the stage. OnDragMove ignores drags that start
 * over WindowUI's top or bottom menu bar, while type 3018 change events pan directly when fewer
 * than two touches are down.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class WindowBuilding : NGUI_windowBase
{
    #region public val
    public GameObject container;
    public GameObject guideTarget;
    public GameObject guideHallTarget;
    public GameObject guideRuneTarget;
    public GameObject guidePowCampTarget;
    public bool isStartCoroutine = false;
    public GameObject tavernGuide0;
    #endregion
    #region private val
    /// <summary>
    /// Set by OnDragBegin and read only by OnDragMove.
    /// </summary>
    private bool isEffectiveDrag = true;

    //伸缩比例
    private float scalex = SceneManager.instance.scale_x;
    private float scaley = SceneManager.instance.scale_y;
    #endregion

    #region methods

    public override void init()
    {
        SceneManager.instance.getScene().addListener(this);
        base.init();

        // Read again here because the field initializers run at construction.
        scalex = SceneManager.instance.scale_x;
        scaley = SceneManager.instance.scale_y;
        ManorBases bases = Player.self.getManorBases();
        Log.info("The Function Build Length : " + bases.getFunctionBuilds().Length);
        int temp = 0;
        for (int i = 0; i < bases.getFunctionBuilds().Length; i++)
        {
            GameObject item = ResourceManager.instance.creatGameObject("scenes/SceneCity/BuildView");
            item.transform.parent = container.transform;
            item.GetComponent<BuildView>().mode = bases.getFunctionBuilds()[i];
            // temp is 0, so index and fixedIndex both equal the loop position; names are
            // zero-padded to three digits, e.g. "007".
            item.GetComponent<BuildView>().index = temp + i;
            item.GetComponent<BuildView>().fixedIndex = i;
            item.GetComponent<BuildView>().update();
            item.name = i.ToString("D3");
            item.transform.localScale = Vector3.one;
            // The view at position 8 is created but hidden.
            if (i == 8)
            {
                item.SetActive(false);
            }
        }
        BuildManager.instance.updateIndex();
    }

    /// <summary>
    /// Waits waittime seconds, then moves the beginner guide's highlight onto guideTarget and sets
    /// NGUIPosition.isnext; the tagged guide object must exist by then.
    /// </summary>
    public IEnumerator StartSelectArea(float waittime)
    {
        yield return new WaitForSeconds(waittime);
        WindowBeginnerGuide windowBeginGuide = GameObject.FindWithTag("windowbeginguide").GetComponent<WindowBeginnerGuide>();
        NGUIPosition.ChangeParent1(windowBeginGuide.selectAreaGameObject, guideTarget, 0, 0, true);
        NGUIPosition.isnext = true;
    }

    protected override void begin()
    {
        base.begin();
        // Coming from SceneManor starts the map at (300, -200), otherwise at (-140, -106); both go
        // through limitRe and may be clamped.
        if (SceneManager.instance.previousSceneName != null && SceneManager.instance.previousSceneName.Equals("SceneManor"))
        {
            limitRe(300f, -200f, 0f);
        }
        else
        {
            limitRe(-140f, -106f, 0f);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }
    protected override void OnDisable()
    {
        base.OnDisable();
    }


    private void OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        WindowUI win = WindowManager.getWindow("WindowUI") as WindowUI;
        Vector2 uarange = win.getUpMenuBarRange();
        Vector2 darange = win.getDownMenuBarRange();
        float mosY = MouseKit.getMouseInGame().y;
        // Bounds are exclusive, so a press exactly on a bar's edge still counts as a drag.
        if (uarange.x < mosY && mosY < uarange.y || darange.x < mosY && mosY < darange.y)
        {
            isEffectiveDrag = false;
            return;
        }
        else
        {
            isEffectiveDrag = true;
        }

    }


    public override void change(object source, int type)
    {
        base.change(source, type);

        if (type == 3018)
        {
            // The source carries the drag delta; multi-touch input is not panned, and
            // isEffectiveDrag is not consulted on this path.
            Vector2 vec = (Vector2)source;
            if (Input.touchCount < 2)
            {
                OnDrag(vec);
            }
        }
    }


    public void OnDrag(Vector2 delta)
    {
        move(delta);
    }
    private void OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (isEffectiveDrag)
        {
            move(delta);
        }
    }
    private void move(Vector2 delta)
    {
        float x = container.transform.localPosition.x;
        float y = container.transform.localPosition.y;
        float z = container.transform.localPosition.z;

        // The delta is multiplied by the scene scale before clamping.
        x = x + delta.x * scalex;
        y = y + delta.y * scaley;

        limitRe(x, y, z);
    }

    private void Update()
    {
        // Sets BuildView.effectiveClick back to true on every frame the left button is up.
        if (!Input.GetMouseButton(0))
        {
            BuildView.effectiveClick = true;
        }
    }

    public void limitRe(float x, float y, float z)
    {

        //根据最大尺寸换算出一个做笛卡尔坐标原点位置不变 
        float maxx = (ConstantCity.CITY_WIDTH - ConstantStage.STAGE_STANDARD_WIDTH) / 2f * scalex;
        // Example: with a city 2000 wide, a stage 960 wide and scalex 1, maxx is 520, so x is
        // clamped to [-520, 520]; y works the same way and z is kept.
        float maxy = (ConstantCity.CITY_HEIGHT - ConstantStage.STAGE_STANDARD_HEIGHT) / 2f * scaley;

        if (x > maxx)
        {
            x = maxx;
        }
        else if (x < -maxx)
        {
            x = -maxx;
        }

        if (y > maxy)
        {
            y = maxy;
        }
        else if (y < -maxy)
        {
            y = -maxy;
        }

        container.transform.localPosition = new Vector3(x, y, z);
    }

    #endregion
}
