/*
 * Base for windows that position themselves, scale their child groups to the screen and animate
 * open and close with iTween. Awake and OnEnable each start adjustWindow. After a frame it places
 * the window at beginPosition and calls StartAnim, which scales the child groups once and runs the
 * open tween. The tween ends in windowStartAnimComplete, which sets state to normal and calls
 * OnStartAnimComplete and then begin. EndAnim runs the reverse tween into windowOverAnimComplete,
 * which destroys or deactivates the window and then calls onEnd. OnDisable releases the window's
 * AssetBundle when it is being destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 窗口基类
/// </summary>
public class RootWindow : MonoBehaviour
{
    public DepthWindow DepthType = DepthWindow.DEPTH_NORMAL;

    /// <summary>
    /// Resting local position of the window. Awake scales it to the current screen scale, and the
    /// slide animations end or start here.
    /// </summary>
    public Vector2 beginPosition;
    public GUI_anim_class windowAnim;
    //主窗口的AssetBundle  与AssetBundle引用保持一致
    private AssetBundle fatherAssetBundle;

    [HideInInspector]
    public bool NewWindow = true;

    [HideInInspector]
    public Vector2 ScreenScaleNow = new Vector2(1, 1);   //初始的化屏幕大小

    public GUI_state windowState;

    private bool isDestroy;

    /// <summary>
    /// Starts at 1; the close animation sets it to 0, so onEnd does not reopen the window.
    /// </summary>
    private int _state = 1;

    /// <summary>
    /// 需要填充宽度的子窗口
    /// “窗口需要具有高度的适应性”指的是窗口初始化位置时，其相对位置不随屏幕变化而变化。为了达到效果，我们进行了规划。
    /// “窗口需要具有宽高的适应性”指的是窗口初始化位置和相对位置都随屏幕的变化而变化。同样，我们也要规划。
    ///  需要具有高度适应性的object,包括了左右结构，包括邮箱、好友和排行
    /// </summary>
    public GameObject[] fillHeightGroup;

    /// <summary>
    /// 需要填充高度的子窗口
    /// 需要具有宽度适应性的object，包括了命运开启window的结构，包括命运开启的选塔部分和命运开启的翻牌部分。
    /// </summary>
    public GameObject[] fillWidthGroup;

    public GameObject[] allFillGroup;

    protected GameObject backGround;

    /// <summary>
    /// Set after the first adjustWindow so that later Awake calls skip rescaling beginPosition.
    /// </summary>
    private bool loaded;

    /// <summary>
    /// Off-screen point 500 above beginPosition. For example, beginPosition (0, 0) gives (0, 500).
    /// The slide animations travel between it and beginPosition.
    /// </summary>
    private Vector2 OldScreenPosition;

    private List<UIWidget> widgets;

    /// <summary>
    /// Prevents the Awake and OnEnable coroutines from both running adjustWindow for the same
    /// activation.
    /// </summary>
    private bool adjusting;

    public void SetFatherAssetBundle(AssetBundle ab)
    {
        this.fatherAssetBundle = ab;
    }
    //Awake()-->View.Start()
    private void Awake()
    {

        if (!loaded)
        {
            // For example, beginPosition (100, 200) with scale (1.5, 1.2) becomes (150, 240), and
            // ScreenScaleNow becomes (1.5, 1.2) so the same scale is not applied twice.
            if (this.ScreenScaleNow.x != SceneManager.instance.getScaleX() ||
                this.ScreenScaleNow.y != SceneManager.instance.getScaleY())
            {
                this.beginPosition = new Vector2(this.beginPosition.x * SceneManager.instance.getScaleX(),
                                                               this.beginPosition.y * SceneManager.instance.getScaleY());
                this.ScreenScaleNow = new Vector2(SceneManager.instance.getScaleX(), SceneManager.instance.getScaleY());
            }
        }

        OldScreenPosition = new Vector2(beginPosition.x, beginPosition.y + 500);
        StartCoroutine(adjustWindow());
    }

    public virtual void OnTapUpdate()
    {
    }

    /// <summary>
    /// 根据屏幕大小设置子窗口大小，屏幕宽高比大于0.667这是需要缩小窗口。
    /// </summary>
    public void SetChildScale()
    {
        #region 子窗口分类
        //只要构造器的生命周期周期进行一次
        if (!NewWindow)
        {
            return;
        }
        // In every group, a null entry returns from the whole method, which skips the remaining
        // entries and all later groups.
        if (allFillGroup.Length > 0)
        {
            foreach (GameObject each in allFillGroup)
            {
                if (each == null)
                {
                    return;
                }
                //宽屏的情况
                if ((SceneManager.instance._fScreenHW) > 0.667f && (SceneManager.instance.getScaleX() != 1 || SceneManager.instance.getScaleY() != 1))
                {
                    //这里缩放到脚本中，而不是度量衡中，if scale < 0, that want to set whole window scale
                    setFillHeight(each);
                }
                else
                {
                    setFillWidth(each);
                }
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

                if (SceneManager.instance.getScaleX() != 1 || SceneManager.instance.getScaleY() != 1)
                {
                    // Position is scaled per axis while size is scaled uniformly by Y. With scale
                    // (1.2, 1.5), position (100, 100) and size (1, 1, 1) become (120, 150) and
                    // (1.5, 1.5, 1.5).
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

                //横宽比大于0.67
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
                    if (each.name == "@title" && (float)Screen.width / (float)Screen.height > 0.67f)
                    {
                        // "@title" on wide screens stretches X and Z by the X scale but keeps its
                        // height.
                        each.transform.localScale = new Vector3(each.transform.localScale.x * SceneManager.instance.getScaleX(), each.transform.localScale.y, each.transform.localScale.z * SceneManager.instance.getScaleX());
                    }
                    else
                    {
                        // Every other entry is scaled uniformly by the X scale.
                        each.transform.localScale = new Vector3(each.transform.localScale.x * SceneManager.instance.getScaleX(), each.transform.localScale.y * SceneManager.instance.getScaleX(), each.transform.localScale.z * SceneManager.instance.getScaleX());
                    }
                }
            }
        }
        #endregion
    }

    public void changePosition(Vector2 position)
    {
        transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
    }

    public void changeDepth(int depth)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, depth);
    }

    protected virtual void begin()
    {
        // _state is 0 only after EndAnim. An open animation that completes after a close has
        // started then closes the window by name.
        if (_state == 0)
        {
            WindowManager.closeWindow(this.name);
        }
    }

    /// <summary>
    /// 宽度适应性
    /// </summary>
    /// <param name="each"></param>
    private void setFillWidth(GameObject each)
    {
        each.transform.localPosition = new Vector3(each.transform.localPosition.x * SceneManager.instance.getScaleX(), each.transform.localPosition.y * SceneManager.instance.getScaleX(), each.transform.localPosition.z);
        each.transform.localScale = new Vector3(each.transform.localScale.x * SceneManager.instance.getScaleX(), each.transform.localScale.y * SceneManager.instance.getScaleX(), each.transform.localScale.z * SceneManager.instance.getScaleX());
    }


    /// <summary>
    /// 高度比绝对性
    /// </summary>
    /// <param name="each"></param>
    private void setFillHeight(GameObject each)
    {

        each.transform.localPosition = new Vector3(each.transform.localPosition.x * SceneManager.instance.getScaleY(), each.transform.localPosition.y * SceneManager.instance.getScaleY(), each.transform.localPosition.z);
        each.transform.localScale = new Vector3(each.transform.localScale.x * SceneManager.instance.getScaleY(), each.transform.localScale.y * SceneManager.instance.getScaleY(), each.transform.localScale.z * SceneManager.instance.getScaleY());
    }

    /*打开窗口时的动画函数
    */

    /// <summary>
    /// 窗口打开的动画结束以后，窗口状态设置为GUI_state.normal；
    /// </summary>
    private void windowStartAnimComplete()
    {
        // Alpha is restored first so that an AlphaInOut window is fully visible before the hooks
        // run. begin comes last, after OnStartAnimComplete.
        changeAlpha(1);
        state = GUI_state.normal;
        OnStartAnimComplete();
        begin();

    }

    public virtual void OnStartAnimComplete()
    {
    }


    private void MoveWindow(Vector2 position)
    {
        this.changePosition(position);
    }

    private void ScaleWindow(float scaleP)
    {
        this.changeScale(new Vector3(scaleP, scaleP, scaleP));
    }

    private void AlphaWindow(float alpha)
    {
        this.changeAlpha(alpha);
    }

    /// <summary>
    /// 变化动画-scale
    /// </summary>
    /// <param name="scaleP"></param>
    public void changeScale(Vector3 scaleP)
    {
        this.gameObject.transform.localScale = new Vector3(scaleP.x, scaleP.y, scaleP.z);
    }

    /// <summary>
    /// 变化动画-透明度
    /// </summary>
    /// <param name="alpha"></param>
    public void changeAlpha(float alpha)
    {
        // widgets is filled from the child widgets on first use.
        if (widgets == null)
        {
            // Cached on first call, including inactive children. Widgets added later are not
            // included. The list is filled before the animation check, so any animation type
            // builds it.
            widgets = new List<UIWidget>(GetComponentsInChildren<UIWidget>(true));
        }
        if (windowAnim != GUI_anim_class.AlphaInOut) return;

        foreach (UIWidget each in widgets)
        {
            each.alpha = alpha;
        }
    }

    /// <summary>
    /// 窗口关闭的回调函数
    /// </summary>
    private void windowOverAnimComplete()
    {
        state = GUI_state.NeverStart;
        if (isDestroy)
        {
            if (this.gameObject != null)
            {
                GameObject.Destroy(this.gameObject);
            }
        }
        else
        {
            // Deactivating the object makes Unity call OnDisable, which sets a normal window's
            // state to NeverStart.
            this.gameObject.SetActive(false);
        }
        // onEnd runs after the object has been destroyed or deactivated.
        onEnd();
    }

    protected virtual void onEnd()
    {
        if (_state == 1)
        {
            WindowManager.openWindow(this.name);
        }
    }
    /*guirooting动画
     * 高级动画
    */
    public void StartAnim()//这个动画用来设置开关窗口的动画特效，包括了无特效，回拢式，弹弓式，缩放式，还有发展中的渐变式。
    {
        // A window already opening ignores repeated StartAnim calls.
        if (this.windowState == GUI_state.Onstart)
        {
            return;
        }
        // Child scaling happens before the tween starts, and only while NewWindow is true.
        SetChildScale();

        //渐变式，弹弓式，回拢式三种共用初始化函数
        state = GUI_state.Onstart;
        changeScale(new Vector3(1, 1, 1));

        // Removes any running iTween so that a previous open or close tween cannot move the window
        // or fire its oncomplete during this one.
        Component[] tweeners = gameObject.GetComponents<iTween>();
        if (tweeners != null)
        {
            foreach (iTween tweener in tweeners)
            {
                DestroyImmediate(tweener);
            }
        }


        //无特效
        if (windowAnim == GUI_anim_class.NoAnim)
        {
            // NoAnim skips tweening and completes immediately. A windowAnim value that none of
            // these branches handles leaves state at Onstart.
            windowStartAnimComplete();
        }
        //弹弓式
        else if (windowAnim == GUI_anim_class.OutBounce)
        {
            // adjustWindow has just placed the window at beginPosition, so it is snapped
            // off-screen before sliding back in. iTween calls the onupdate and oncomplete methods
            // by their string names, so renaming MoveWindow or windowStartAnimComplete breaks the
            // animation.
            this.transform.localPosition = new Vector3(OldScreenPosition.x, OldScreenPosition.y, transform.localPosition.z);
            iTween.ValueTo(gameObject,
        iTween.Hash("from", OldScreenPosition,
        "to", beginPosition,
        "onupdate", "MoveWindow",
        "easetype", "easeoutbounce",
        "oncomplete", "windowStartAnimComplete",
        "time", 0.5f));
        }
        //回拢式
        else if (windowAnim == GUI_anim_class.LineDownBack)
        {
            this.transform.localPosition = new Vector3(OldScreenPosition.x, OldScreenPosition.y, transform.localPosition.z);
            iTween.ValueTo(gameObject,
        iTween.Hash("from", OldScreenPosition,
        "to", beginPosition,
        "onstart", "windowOnStart",
        "onupdate", "MoveWindow",
        "easetype", "easeoutback",
        "oncomplete", "windowStartAnimComplete",
        "time", 0.5f));

        }
        else if (windowAnim == GUI_anim_class.ScaleOutBack)
        {
            // The window opens from half size to full size.
            this.changeScale(new Vector3(0.5f, 0.5f, 0.5f));
            iTween.ValueTo(gameObject,
        iTween.Hash("from", 0.5f,
        "to", 1f,
        "onstart", "windowOnStart",
        "onupdate", "ScaleWindow",
        "easetype", "easeoutback",
        "oncomplete", "windowStartAnimComplete",
        "time", 0.5f));
        }
        else if (windowAnim == GUI_anim_class.AlphaInOut)
        {
            iTween.ValueTo(gameObject,
            iTween.Hash("from", 0f,
            "to", 1f,
            "onstart", "windowOnStart",
            "onupdate", "AlphaWindow",
            "easetype", iTween.EaseType.linear,
            "oncomplete", "windowStartAnimComplete",
            "time", 0.5f));
        }
    }

    /// <summary>
    /// 关闭动画
    /// </summary>
    private void EndAnim()
    {
        // Set before the tween so that begin and onEnd see that the window is closing.
        _state = 0;
        state = GUI_state.OnOver;
        //无特效
        if (windowAnim == GUI_anim_class.NoAnim)
        {
            this.windowOverAnimComplete();
        }
        //弹弓式
        else if (windowAnim == GUI_anim_class.OutBounce)
        {
            iTween.ValueTo(gameObject,
            iTween.Hash("from", beginPosition,
            "to", OldScreenPosition,
            "onupdate", "MoveWindow",
            "easetype", "easeinback",
            "oncomplete", "windowOverAnimComplete",
            "time", 0.5f));
        }
        //回拢式
        if (windowAnim == GUI_anim_class.LineDownBack)
        {
            // Slides back up to OldScreenPosition, mirroring the open animation.
            iTween.ValueTo(gameObject,
            iTween.Hash("from", beginPosition,
            "to", OldScreenPosition,
            "onstart", "windowOnStart",
            "onupdate", "MoveWindow",
            "easetype", "easeinback",
            "oncomplete", "windowOverAnimComplete",
            "time", 0.5f));
        }
        if (windowAnim == GUI_anim_class.ScaleOutBack)
        {
            // Shrinks the window from full size to 0.
            iTween.ValueTo(gameObject,
            iTween.Hash("from", 1f,
            "to", 0f,
            "onstart", "windowOnStart",
            "onupdate", "ScaleWindow",
            "easetype", "easeinback",
            "oncomplete", "windowOverAnimComplete",
            "time", 0.5f));
        }
        if (windowAnim == GUI_anim_class.AlphaInOut)
        {
            iTween.ValueTo(gameObject,
            iTween.Hash("from", 1f,
            "to", 0f,
            "onstart", "windowOnStart",
            "onupdate", "AlphaWindow",
            "easetype", iTween.EaseType.easeInOutQuad,
            "oncomplete", "windowOverAnimComplete",
            "time", 0.5f));
        }
    }

    protected virtual void OnEnable()
    {
        StartCoroutine(adjustWindow());
    }

    private IEnumerator adjustWindow()
    {
        if (adjusting)
        {
            yield break;
        }
        adjusting = true;
        // Waiting until the end of the frame lets the window's other setup in the same frame
        // finish before it is positioned and animated.
        yield return new WaitForEndOfFrame();
        gameObject.SetActive(true);
        changePosition(beginPosition);
        StartAnim();
        // These flags stop Awake from rescaling beginPosition and SetChildScale from rescaling the
        // children when the window opens again.
        loaded = true;
        NewWindow = false;
        adjusting = false;
    }

    protected virtual void OnDisable()
    {
        // Unity stops a component's coroutines when it is disabled. Clearing the flag here keeps
        // an interrupted adjustWindow from blocking later ones.
        adjusting = false;
        // Only a fully opened window is reset, so a window disabled mid-animation keeps its
        // current state.
        if (windowState == GUI_state.normal)
        {
            windowState = GUI_state.NeverStart;
        }
        //卸载自身的AssetBundle与Texture
        if (fatherAssetBundle != null && isDestroy)
        {
            ResourceManager.instance.removeAssetbundle(fatherAssetBundle);
            fatherAssetBundle = null;
        }
    }

    #region  impliled of the state
    /// <summary>
    /// Alias for windowState that the animation code writes through.
    /// </summary>
    public GUI_state state
    {
        get { return windowState; }
        set { this.windowState = value; }
    }
    #endregion
}
