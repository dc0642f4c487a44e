/*
 * Builds a draggable manor map. init creates a BuildView under container for each
 * resource-variable and resource-fixed building, numbering them after the function buildings.
 * Drags arrive as MOVE_CENTER events through change or through OnDragBegin and OnDragMove. Both
 * end in move, which scales the delta by the scene scale and clamps container inside the map
 * bounds in limitRe. StartSelectArea points the beginner guide at a building after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindowManor : NGUI_windowBase
{
     public GameObject container;
     public GameObject guideTarget1;
     public GameObject guideTarget2;
     public GameObject guideTarget3;
     public GameObject guideInCity;
    /// <summary>
    /// Scene scale as read at construction; init reads it again at its end.
    /// </summary>
    float scalex = SceneManager.instance.scale_x;
    float scaley = SceneManager.instance.scale_y;
    public bool isStartCoroutint = false;
    public int coroutineStyle;

    public override void init()
    {
        SceneManager.instance.getScene().addListener(this);
        base.init();
        ManorBases manorBases = Player.self.getManorBases();
        int count = 0;
			
			
		// Function builds get no views here but are counted, so the views built below get global
		// indices after them. Example: 5 function builds and 3 variable builds give variable
		// indices 5 to 7, and fixed builds start at 8.
		count += manorBases.getFunctionBuilds().Length;

        for (int i = 0; i < manorBases.getResourceVariableBuilds().Length; i++)
        {
            GameObject go = ResourceManager.instance.creatGameObject("scenes/SceneCity/BuildView");
            go.transform.parent = container.transform;
            BuildView bv = go.GetComponent<BuildView>();
            bv.mode = manorBases.getResourceVariableBuilds()[i];
            bv.index = count + i;
            // fixedIndex is the position within the view's own list, while index is the global
            // number.
            bv.fixedIndex = i;
            bv.update();
            go.name = (count + i).ToString();
            go.transform.localScale = Vector3.one;

        }
        count += manorBases.getResourceVariableBuilds().Length;
        for (int i = 0; i < manorBases.getResourceFixedBuilds().Length; i++)
        {
            GameObject go = ResourceManager.instance.creatGameObject("scenes/SceneCity/BuildView");
            go.transform.parent = container.transform;
            BuildView bv = go.GetComponent<BuildView>();
            bv.mode = manorBases.getResourceFixedBuilds()[i];
            bv.index = count + i;
            bv.fixedIndex = i;
            bv.update();
            go.name = (count + i).ToString();
            go.transform.localScale = Vector3.one;

        }

        // Runs only after every view has been created.
        BuildManager.instance.updateIndex();

        scalex = SceneManager.instance.scale_x;
        scaley = SceneManager.instance.scale_y;
    }

    //通知预兆之神跳转到建筑处 c=2-金矿，c=3-兵营
    public IEnumerator StartSelectArea(float waitTime, int c)
    {
        yield return new WaitForSeconds(waitTime);
        // Any c other than 2 or 3 does nothing after the wait.
        if (c == 2)
        {
            WindowBeginnerGuide windowBeginGuide = GameObject.FindWithTag("windowbeginguide").GetComponent<WindowBeginnerGuide>();
            NGUIPosition.ChangeParent1(windowBeginGuide.selectAreaGameObject, guideTarget2, 0, 0, true);
            NGUIPosition.isnext = true;
        }
        else if (c == 3)
        {
            WindowBeginnerGuide windowBeginGuide = GameObject.FindWithTag("windowbeginguide").GetComponent<WindowBeginnerGuide>();
            NGUIPosition.ChangeParent1(windowBeginGuide.selectAreaGameObject, guideTarget3, 0, 0, true);
            NGUIPosition.isnext = true;
        }

    }

    //把这个界面放到下方
    protected override void begin()
    {
        base.begin();
        // Starts the map far down; limitRe clamps y to -ylimit, so the map opens at its lower
        // bound.
        move(new Vector2(500, -20000));
    }


    protected override void OnEnable()
    {
        base.OnEnable();
      
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    void Update()
    {
        //处理移动后按钮可按代码
        if (!Input.GetMouseButton(0))
        {
            // The click flag is reset whenever mouse button 0 is not held.
            BuildView.effectiveClick = true;
        }
    }


    public override void change(object source, int type)
    {
        base.change(source, type);

        if (type == (int)SelfEventType.MOVE_CENTER)
        {
            //位置移动
            Vector2 pos = (Vector2)source;

            // Only drags with fewer than two touches move the map.
            if (Input.touchCount < 2)
            {
                OnDrag(pos);
            }
        }
    }

    //移动整个城市
    public void OnDrag(Vector2 delta)
    {
        move(delta);

    }

    private bool isEffectiveDrag = true;

    private void OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
        WindowUI windowUI = WindowManager.getWindow("WindowUI") as WindowUI;


        Vector2 upRange = windowUI.getUpMenuBarRange();
        Vector2 downRange = windowUI.getDownMenuBarRange();

        float fingerY = MouseKit.getMouseInGame().y;
        // A drag that starts strictly inside either menu bar's vertical range is ignored until the
        // next drag begins.
        if ((upRange.x < fingerY && fingerY < upRange.y) || (downRange.x < fingerY && fingerY < downRange.y))
        {
            isEffectiveDrag = false;
        }
        else
        {
            isEffectiveDrag = true;
        }
    }

    private void OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
        if (isEffectiveDrag)
        {
            move(delta);
        }
    }

    private void OnDragEnd(Vector2 fingerPos)
    {
    }

    private void move(Vector2 delta)
    {
        float x = container.transform.localPosition.x;
        float y = container.transform.localPosition.y;
        float z = container.transform.localPosition.z;

        x += delta.x * scalex;
        y += delta.y * scaley;
        limitRe(x, y, z);
    }

    private void limitRe(float x, float y, float z)
    {
        // Each limit is half the amount by which the manor exceeds the stage, times the scale.
        // Example: a manor 2000 wide on a 960-wide stage gives xlimit = 520 * scalex.
        float xlimit = (ConstantCity.MANOR_WIDTH - ConstantStage.STAGE_STANDARD_WIDTH) / 2f * scalex;
        float ylimit = (ConstantCity.MANOR_HEIGHT - ConstantStage.STAGE_STANDARD_HEIGHT) / 2f * scaley;
        if (x > xlimit)
        {
            x = xlimit;
        }
        else if (x < -xlimit)
        {
            x = -xlimit;
        }
        if (y > ylimit)
        {
            y = ylimit;
        }
        else if (y < -ylimit)
        {
            y = -ylimit;
        }
        container.transform.localPosition = new Vector3(x, y, z);

    }
}
