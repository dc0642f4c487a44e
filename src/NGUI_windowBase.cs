/*
 * Base behaviour for NGUI windows: it places a window at a start position, rescales marked child
 * objects once to the current scene scale, and plays an opening or closing tween chosen by
 * windowAnim. Awake fixes the start position and the off-screen positions above and below it. Each
 * OnEnable waits to the end of the frame, moves the window to beginPosition and calls StartAnim.
 * show and close set _state, and the two tween-complete handlers read it. So a close made while
 * opening, or a show made while closing, is carried out through WindowManager by window name once
 * the running tween ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUI_windowBase : WindowBase
{
    public Vector2 beginPosition;//窗口开始位置
    /// <summary>
    /// Selects the open and close tween in StartAnim and EndAnim; changeAlpha only touches widgets
    /// when this is AlphaInOut.
    /// </summary>
    public GUI_anim_class windowAnim;
    /// <summary>
    /// Backing field of state; Onstart makes StartAnim return, and OnOver or NeverStart makes close
    /// return without a tween.
    /// </summary>
    public GUI_state windowState;
    /// <summary>
    /// Bundle handed over by SetFatherAssetBundle; OnDisable releases it through ResourceManager
    /// only when the window is being destroyed, then clears it so it is released once.
    /// </summary>
    private AssetBundle fatherAssetBundle;
    /// <summary>
    /// When true, the close tween ends by destroying the window instead of deactivating it, and
    /// OnDisable releases the bundle.
    /// </summary>
    private bool isDestroy;
    /// <summary>
    /// Children scaled once by SetChildScale: fillHeightGroup sizes by the Y scale, fillWidthGroup
    /// mostly by the X scale, allFillGroup picks by screen, cellFillGroup scales each axis on its
    /// own.
    /// </summary>
    public GameObject[] fillHeightGroup;
    public GameObject[] fillWidthGroup;
    public GameObject[] allFillGroup;
    public GameObject[] cellFillGroup;
    /// <summary>
    /// Set in Awake to the child named backGround, or left null when there is none.
    /// </summary>
    protected GameObject backGround;
    /// <summary>
    /// Becomes true after the first adjustWindow; Awake only rescales beginPosition while it is
    /// false.
    /// </summary>
    private bool loaded;
    /// <summary>
    /// Widget list cached by changeAlpha on first use, inactive children included; widgets added
    /// afterwards are not in it.
    /// </summary>
    List<UIWidget> widgets;

    //是否为新创建界面，新建界面才调整宽高参数
    [HideInInspector]
    public bool NewWindow = true;
    /// <summary>
    /// Scale already applied to beginPosition. Awake multiplies beginPosition only when this
    /// differs from the current scene scale and then stores that scale, so the same scale is not
    /// applied twice.
    /// </summary>
    [HideInInspector]
    public Vector2 ScreenScaleNow = new Vector2(1f, 1f);

    /// <summary>
    /// Within this class it is only compared with null in StartAnim, where both outcomes start the
    /// same tween.
    /// </summary>
    private NGUI_windowBase fatherWidnowbase;
    public DepthWindow DepthType = DepthWindow.DEPTH_NORMAL;

    public void SetFatherAssetBundle(AssetBundle ab)
    {
        fatherAssetBundle = ab;
    }

    public NGUI_windowBase FatherWindow
    {
        get
        {
            return fatherWidnowbase;
        }
        set
        {
            // value is already typed NGUI_windowBase, so the test fails only for null and both
            // branches end up storing value.
            if (value is NGUI_windowBase)
            {
                fatherWidnowbase = value as NGUI_windowBase;
            }
            else
            {
                fatherWidnowbase = null;
            }
        }
    }

    /// <summary>
    /// 每帧都执行
    /// </summary>
    public virtual void OnTapUpdate()
    {

    }

    /// <summary>
    /// 1 at start and after show, 0 after close; begin and onEnd read it when a tween finishes to
    /// carry out a request made while the tween ran.
    /// </summary>
    private int _state = 1;
    public bool IsDestroy
    {
        get
        {
            return isDestroy;
        }
        set
        {
            isDestroy = value;
        }
    }

    public override void change(object source, int type, int v1, int v2)
    {
        // Only an event with type 104 and both values zero triggers a refresh; every other event
        // is ignored here.
        if (type == 104 && v1 == 0 && v2 == 0)
        {
            UpdateReferesh();
        }
    }

    /// <summary>
    /// 调整窗体大小
    /// </summary>
    public void SetChildScale()
    {
        // Children are rescaled only once per instance; adjustWindow clears NewWindow after the
        // first StartAnim, so later opens do not multiply the scales again.
        if (NewWindow == false)
        {
            return;
        }
        //检查是否调整UI窗口的大小
        if (allFillGroup.Length > 0)
        {
            //android平板分辨率下 屏幕 中的窗口缩放
            if ((Screen.width == 1536 && Screen.height == 2048) || (Screen.width == 768 && Screen.height == 1024))
            {
                // These two resolutions are portrait 3:4; here an entry fills height when the
                // scene scale is not (1,1) and is left untouched otherwise.
                foreach (GameObject each in allFillGroup)
                {
                    // A null entry returns from the whole method, so later entries and every group
                    // after this one stay unscaled.
                    if (each == null)
                    {
                        return;
                    }
                    if (SceneManager.instance.getScaleX() != 1 || SceneManager.instance.getScaleY() != 1)
                    {
                        setFillHeight(each);
                    }
                }
            }
            else
            {
                foreach (GameObject each in allFillGroup)
                {
                    if (each == null)
                    {
                        return;
                    }
                    // _fScreenHW above 0.667 with a scale other than (1,1) uses the Y scale; every
                    // other case, scale (1,1) included, falls through to setFillWidth.
                    if (SceneManager.instance._fScreenHW > 0.667f)
                    {
                        if (!(SceneManager.instance.getScaleX() == 1 && SceneManager.instance.getScaleY() == 1))
                        {
                            setFillHeight(each);
                            continue;
                        }
                    }
                    setFillWidth(each);
                }
            }
        }
        //检查是否调整列表窗口的大小
        if (cellFillGroup.Length > 0)
        {
            foreach (GameObject each in cellFillGroup)
            {
                if (each == null)
                {
                    return;
                }
                // List cells use scale_x and scale_y separately, so they can stretch unevenly, and
                // z scale is kept.
                setFillWidth1(each);
            }
        }

        if (fillHeightGroup.Length > 0)
        {
            foreach (GameObject each in fillHeightGroup)
            {
                if (each == null)
                {
                    return;
                }
                // Position follows each axis of the scene scale while size uses the Y scale on all
                // axes, keeping proportions. Example: scale (1.2, 0.9) moves (100, 50) to (120,
                // 45) and turns size 1 into 0.9.
                if (SceneManager.instance.getScaleX() != 1 || SceneManager.instance.getScaleY() != 1)
                {
                    each.transform.localPosition = new Vector3(each.transform.localPosition.x * SceneManager.instance.getScaleX(), each.transform.localPosition.y * SceneManager.instance.getScaleY(), each.transform.localPosition.z);
                    each.transform.localScale = new Vector3(each.transform.localScale.x * SceneManager.instance.getScaleY(), each.transform.localScale.y * SceneManager.instance.getScaleY(), each.transform.localScale.z * SceneManager.instance.getScaleY());
                }
            }
        }
        if (fillWidthGroup.Length > 0)
        {
            foreach (GameObject each in fillWidthGroup)
            {
                if (each == null)
                {
                    return;
                }
                // Width over height above 0.67 (768x1024 gives 0.75, 720x1280 gives 0.5625): a
                // child named @body is then handled like fillHeightGroup when the scale is not
                // (1,1).
                if (((float)Screen.width / (float)Screen.height) > 0.67f && each.name == "@body")
                {

                    if (SceneManager.instance.getScaleX() != 1 || SceneManager.instance.getScaleY() != 1)
                    {
                        each.transform.localPosition = new Vector3(each.transform.localPosition.x * SceneManager.instance.getScaleX(), each.transform.localPosition.y * SceneManager.instance.getScaleY(), each.transform.localPosition.z);
                        each.transform.localScale = new Vector3(each.transform.localScale.x * SceneManager.instance.getScaleY(), each.transform.localScale.y * SceneManager.instance.getScaleY(), each.transform.localScale.z * SceneManager.instance.getScaleY());
                        continue;
                    }
                }
                if (SceneManager.instance.getScaleX() != 1 || SceneManager.instance.getScaleY() != 1)
                {
                    each.transform.localPosition = new Vector3(each.transform.localPosition.x * SceneManager.instance.getScaleX(), each.transform.localPosition.y * SceneManager.instance.getScaleY(), each.transform.localPosition.z);
                    // On such screens @title stretches only in x and z by the X scale, keeping its
                    // height; other children scale uniformly by X.
                    if (each.name == "@title" && (((float)Screen.width / (float)Screen.height) > 0.67f))
                    {
                        each.transform.localScale = new Vector3(each.transform.localScale.x * SceneManager.instance.getScaleX(), each.transform.localScale.y, each.transform.localScale.z * SceneManager.instance.getScaleX());
                        continue;
                    }
                    each.transform.localScale = new Vector3(each.transform.localScale.x * SceneManager.instance.getScaleX(), each.transform.localScale.y * SceneManager.instance.getScaleX(), each.transform.localScale.z * SceneManager.instance.getScaleX());
                }
            }
        }

    }
    private void Awake()
    {
        // The object is deactivated as soon as it wakes; it becomes visible again through
        // SetActive(true) in show or adjustWindow.
        gameObject.SetActive(false);
        if (loaded == false)
        {
            //检查是否调整UI窗口的大小
            if ((ScreenScaleNow.x != SceneManager.instance.getScaleX()) || (ScreenScaleNow.y != SceneManager.instance.getScaleY()))
            {
                // Example: beginPosition (100, 200) under scale (1.2, 0.9) becomes (120, 180).
                beginPosition = new Vector2(beginPosition.x * SceneManager.instance.getScaleX(), beginPosition.y * SceneManager.instance.getScaleY());
                ScreenScaleNow = new Vector2(SceneManager.instance.getScaleX(), SceneManager.instance.getScaleY());
            }
        }
        if (transform.FindChild("backGround") != null)
        {
            backGround = transform.FindChild("backGround").gameObject;
        }
        // Off-screen slide targets 965 units below and above the start position, computed after
        // the rescale; beginPosition (0, 100) gives (0, -865) and (0, 1065).
        DownScreenPosition = new Vector2(beginPosition.x, beginPosition.y - 965f);
        UpScreenPosition = new Vector2(beginPosition.x, beginPosition.y + 965f);
    }

    private void Start()
    {
    }

    public void changePosition(Vector2 position)
    {
        transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
    }

    public void changeDepth(int depth)
    {
        // Depth is kept in the local z coordinate; changePosition preserves z, so the two calls do
        // not overwrite each other.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, depth);
    }

    /// <summary>
    /// Logs the window name after the base initialisation.
    /// </summary>
    public virtual void init()
    {
        base.init();
        Log.debug(this.name + " init");
    }

    protected virtual void begin()
    {
        // _state 0 means close was called while the open tween ran; the window is closed as soon
        // as opening finishes.
        if (_state == 0)
        {
            WindowManager.closeWindow(this.name);
        }
    }

    //铺满宽度 上下会出现小黑视野
    private void setFillWidth(GameObject each)
    {
        // Uses the X scale for both position axes and every size axis, so proportions stay and the
        // width is matched.
        each.transform.localPosition = new Vector3(each.transform.localPosition.x * SceneManager.instance.getScaleX(), each.transform.localPosition.y * SceneManager.instance.getScaleX(), each.transform.localPosition.z);
        each.transform.localScale = new Vector3(each.transform.localScale.x * SceneManager.instance.getScaleX(), each.transform.localScale.y * SceneManager.instance.getScaleX(), each.transform.localScale.z * SceneManager.instance.getScaleX());
    }

    //适配列表宽度
    private void setFillWidth1(GameObject each)
    {
        each.transform.localPosition = new Vector3(each.transform.localPosition.x * SceneManager.instance.scale_x, each.transform.localPosition.y * SceneManager.instance.scale_y, each.transform.localPosition.z);
        each.transform.localScale = new Vector3(each.transform.localScale.x * SceneManager.instance.scale_x, each.transform.localScale.y * SceneManager.instance.scale_y, each.transform.localScale.z * 1);
    }

    //铺满高度 左右会出现小黑视野
    private void setFillHeight(GameObject each)
    {
        // Same as setFillWidth but with the Y scale, matching the height instead.
        each.transform.localPosition = new Vector3(each.transform.localPosition.x * SceneManager.instance.getScaleY(), each.transform.localPosition.y * SceneManager.instance.getScaleY(), each.transform.localPosition.z);
        each.transform.localScale = new Vector3(each.transform.localScale.x * SceneManager.instance.getScaleY(), each.transform.localScale.y * SceneManager.instance.getScaleY(), each.transform.localScale.z * SceneManager.instance.getScaleY());
    }

    Vector2 DownScreenPosition = Vector2.zero;
    Vector2 UpScreenPosition = Vector2.zero;
    private void windowStartAnimComplete()
    {
        // Sets full opacity at the end of every open; changeAlpha ignores it unless windowAnim is
        // AlphaInOut.
        changeAlpha(1);

        // The state is normal before the hook and begin run, so both see a fully opened window.
        state = GUI_state.normal;
        OnStartAnimComplete();
        begin();
    }

    /// <summary>
    /// 打开窗口动画结束
    /// </summary>
    public virtual void OnStartAnimComplete()
    {

    }

    //窗口运动
    void MoveWindow(Vector2 position)
    {
        // Called by iTween on every update of the slide tweens with the current interpolated
        // Vector2.
        changePosition(position);
    }

    //用于界面缩放
    void ScaleWindow(float scaleP)
    {
        // Called by iTween with the interpolated factor, applied equally to all three axes.
        changeScale(new Vector3(scaleP, scaleP, scaleP));
    }

    //窗体显示的Alpha处理
    void AlphaWindow(float alpha)
    {
        changeAlpha(alpha);
    }

    public void changeScale(Vector3 scaleP)
    {
        gameObject.transform.localScale = new Vector3(scaleP.x, scaleP.y, scaleP.z);
    }

    /// <summary>
    /// 修改透明度
    /// </summary>
    /// <param name="alpha"></param>
    public void changeAlpha(float alpha)
    {
        // Widgets are collected once, on the first call.
        if (widgets == null)
            widgets = new List<UIWidget>(GetComponentsInChildren<UIWidget>(true));

        // Alpha is applied only for the fade animation.
        if (windowAnim == GUI_anim_class.AlphaInOut)
        {
            foreach (UIWidget each in widgets)
            {
                each.alpha = alpha;
            }
        }
    }

    /// <summary>
    /// 窗口关闭动画结束
    /// </summary>
    private void windowOverAnimComplete()
    {
        // NeverStart lets a later StartAnim run and makes close return at once.
        state = GUI_state.NeverStart;
        if (isDestroy)
        {
            if (gameObject != null)
            {
                destroy();
            }
        }
        else
        {
            // A window that is not destroyed is only hidden and can be opened again.
            gameObject.SetActive(false);
        }
        // Runs after destroy or deactivation, so a show made during the close tween reopens the
        // window.
        onEnd();
    }

    protected virtual void onEnd()
    {
        if (_state == 1)
        {
            // _state 1 means show was called during the close tween; the window is opened again by
            // name.
            WindowManager.openWindow(this.name);
        }
    }

    /// <summary>
    /// 启动动画
    /// </summary>
    public void StartAnim()
    {
        // A second call while opening is ignored so the open tween is not restarted.
        if (windowState == GUI_state.Onstart)
        {
            return;
        }
        // Scaling happens before the tween starts; it does nothing after the first open.
        SetChildScale();
        state = GUI_state.Onstart;
        // Resets scale so a ScaleOutBack close that ended at 0.5 does not carry over into this
        // open.
        changeScale(new Vector3(1f, 1f, 1f));
        // Any tween still on the object, such as an unfinished close, is removed first so its
        // oncomplete cannot fire during this open.
        if (gameObject.GetComponents<iTween>() != null)
        {
            foreach (iTween each in gameObject.GetComponents<iTween>())
            {
                DestroyImmediate(each);
            }
        }
        // NoAnim completes at once, so begin and OnStartAnimComplete run inside this call.
        if (windowAnim == GUI_anim_class.NoAnim)
        {
            windowStartAnimComplete();
        }
        else if (windowAnim == GUI_anim_class.OutBounce)
        {
            if (FatherWindow != null)
            {
                // localPosition here is beginPosition, set by adjustWindow just before: windows
                // starting below y 960 slide up from DownScreenPosition, those above slide down
                // from UpScreenPosition.
                if (this.transform.localPosition.y<960f)
                {
                    transform.localPosition = new Vector3(DownScreenPosition.x, DownScreenPosition.y,transform.localPosition.z);
                    iTween.ValueTo(gameObject, iTween.Hash("from", DownScreenPosition, "to", beginPosition, "onupdate", "MoveWindow","easetype",iTween.EaseType.easeOutQuad, "oncomplete", "windowStartAnimComplete", "time", 0.3f));
                }
                else if (this.transform.localPosition.y>960)
                {
                    transform.localPosition = new Vector3(UpScreenPosition.x, UpScreenPosition.y, transform.localPosition.z);
                    iTween.ValueTo(gameObject, iTween.Hash("from", UpScreenPosition, "to", beginPosition, "onupdate", "MoveWindow", "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "windowStartAnimComplete", "time", 0.3f));
                }
            }
            else if (FatherWindow == null)
            {
                if (this.transform.localPosition.y < 960f)
                {
                    transform.localPosition = new Vector3(DownScreenPosition.x, DownScreenPosition.y, transform.localPosition.z);
                    iTween.ValueTo(gameObject, iTween.Hash("from", DownScreenPosition, "to", beginPosition, "onupdate", "MoveWindow", "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "windowStartAnimComplete", "time", 0.3f));
                }
                else if (this.transform.localPosition.y > 960)
                {
                    transform.localPosition = new Vector3(UpScreenPosition.x, UpScreenPosition.y, transform.localPosition.z);
                    iTween.ValueTo(gameObject, iTween.Hash("from", UpScreenPosition, "to", beginPosition, "onupdate", "MoveWindow", "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "windowStartAnimComplete", "time", 0.3f));
                }
            }
        }
        else if (windowAnim == GUI_anim_class.LineDownBack)
        {
            transform.localPosition = new Vector3(DownScreenPosition.x, DownScreenPosition.y, transform.localPosition.z);
            // Slides up from 965 units below with an overshooting ease over 0.5 s.
            iTween.ValueTo(gameObject, iTween.Hash("from", DownScreenPosition, "to", beginPosition, "onstart", "windowOnStart", "onupdate", "MoveWindow", "easetype", "easeoutback", "oncomplete", "windowStartAnimComplete", "time", 0.5f));
        }
        else if (windowAnim == GUI_anim_class.ScaleOutBack)
        {
            changeScale(new Vector3(0.5f, 0.5f, 0.5f));
            // Grows from half size to full; ScaleWindow applies each value to all axes.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 1f, "onstart", "windowOnStart", "onupdate", "ScaleWindow", "easetype", "easeoutback", "oncomplete", "windowStartAnimComplete", "time", 0.5f));
        }
        else if (windowAnim == GUI_anim_class.AlphaInOut)
        {
            // Fades all cached widgets from 0 to 1; this branch runs only with AlphaInOut, the one
            // case in which changeAlpha applies values.
            iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onstart", "windowOnStart", "onupdate", "AlphaWindow", "easetype", iTween.EaseType.linear, "oncomplete", "windowStartAnimComplete", "time", 0.5f));
        }
    }

    /// <summary>
    /// 关闭动画
    /// </summary>
    void EndAnim()
    {

        // From here on close returns at once, and show no longer removes the running tween.
        state = GUI_state.OnOver;
        if (windowAnim == GUI_anim_class.NoAnim)
        {
            windowOverAnimComplete();
        }
        else if (windowAnim == GUI_anim_class.OutBounce)
        {
            // A window being destroyed leaves downward, one kept for reuse leaves upward; both
            // come back to beginPosition on the next open.
            if (isDestroy)
            {
                iTween.ValueTo(gameObject, iTween.Hash("from", beginPosition, "to", DownScreenPosition, "onupdate", "MoveWindow", "easetype", iTween.EaseType.easeInQuad, "oncomplete", "windowOverAnimComplete", "time", 0.3f));
            }
            else
            {
                iTween.ValueTo(gameObject, iTween.Hash("from", beginPosition, "to", UpScreenPosition, "onupdate", "MoveWindow", "easetype", iTween.EaseType.easeInQuad, "oncomplete", "windowOverAnimComplete", "time", 0.3f));
            }
        }
        else if (windowAnim == GUI_anim_class.LineDownBack)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", beginPosition, "to", DownScreenPosition, "onstart", "windowOnStart", "onupdate", "MoveWindow", "easetype", "easeinback", "oncomplete", "windowOverAnimComplete", "time", 0.5f));
        }
        else if (windowAnim == GUI_anim_class.ScaleOutBack)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0.5f, "onstart", "windowOnStart", "onupdate", "ScaleWindow", "easetype", iTween.EaseType.easeInBack, "oncomplete", "windowOverAnimComplete", "time", 0.5f));
        }
        else if (windowAnim == GUI_anim_class.AlphaInOut)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", 1f, "to", 0f, "onstart", "windowOnStart", "onupdate", "AlphaWindow", "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "windowOverAnimComplete", "time", 0.5f));
        }

    }

    //进行每次打开界面的初始化操作
    protected virtual void OnEnable()
    {
        StartCoroutine(adjustWindow());
    }

    IEnumerator adjustWindow()
    {
        // Positioning and the open tween start only at the end of the frame in which the object
        // was enabled.
        yield return new WaitForEndOfFrame();
        gameObject.SetActive(true);
        changePosition(beginPosition);
        StartAnim();
        // Set after the first open so Awake and SetChildScale do not scale again.
        loaded = true;
        NewWindow = false;
    }

    //进行每次关闭界面的关闭操作
    protected virtual void OnDisable()
    {
        // Deactivating an open window resets it so the next StartAnim is not blocked; other states
        // are left as they are.
        if (windowState == GUI_state.normal)
        {
            windowState = GUI_state.NeverStart;
        }

        // The bundle is dropped only for a destroyed window, so a hidden window keeps it.
        if (fatherAssetBundle != null && isDestroy)
        {
            ResourceManager.instance.removeAssetbundle(fatherAssetBundle);
            fatherAssetBundle = null;
        }
    }

    public GUI_state state
    {
        get
        {
            return windowState;
        }
        set
        {
            windowState = value;
        }
    }

    public override void close()
    {
        // Recorded before the early return, so an open tween still running closes the window
        // through begin.
        _state = 0;
        // Already closing or closed, so there is nothing to animate.
        if (windowState == GUI_state.OnOver || windowState == GUI_state.NeverStart)
        {
            return;
        }
        EndAnim();
    }

    public override void show()
    {
        // Removes one running tween unless closing. With _state at 1, a close tween already in
        // progress ends by reopening the window.
        if (windowState != GUI_state.OnOver)
            Destroy(GetComponent<iTween>());
        // Set after the tween removal, so the onEnd of a running close sees 1 and reopens the
        // window.
        _state = 1;
        // Activating an inactive object triggers OnEnable and, at the end of that frame, the open
        // tween.
        gameObject.SetActive(true);
    }



    /// <summary>
    /// 子类重写它
    /// </summary>
    public override void update()
    {

    }
    /// <summary>
    /// 释放资源
    /// </summary>
    public override void destroy()
    {
        base.destroy();
    }
}
