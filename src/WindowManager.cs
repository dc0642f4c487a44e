/*
 * Keeps one static ordered list of NGUI windows parented under the current scene, and opens,
 * closes, hides and reorders them. Opening finds an existing scene child or registered window by
 * name or instantiates the prefab, registers it, then calls sortDeth, which gives each active
 * window a depth in list order. A window opened with a father closes the father without destroying
 * it, and a destroying close reopens the father. The bulk show and hide helpers skip several fixed
 * names such as Alert.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowManager
{
    private WindowManager() { }
    private static WindowManager _instance;

    /// <summary>
    /// Static, so the list outlives scene changes; its order decides the depth sortDeth hands out.
    /// </summary>
    private static List<NGUI_windowBase> windowList = new List<NGUI_windowBase>();
    /**
     * @param name child name
     */
    private GameObject getChildByName(string name)
    {
        // Looks only among the current scene's children, so a current scene must exist.
        Transform child = SceneManager.instance.getScene().transform.FindChild(name);
        return child != null ? child.gameObject : null;
    }
    /// <summary>
    /// Get WindowName
    /// </summary>
    public GameObject getShowWindow(string name)
    { return getChildByName(name); }

    /**
     * add window
     */
    private void addWindow(string key, NGUI_windowBase child)
    {
        // Reparents under the scene and renames the object to the key, because getWindow matches
        // on the object name; a window already listed keeps its position.
        child.transform.parent = SceneManager.instance.getScene().transform;
        child.name = key;

        Log.debug(child.name + " addwindow parent :" + child.transform.parent.name);
        if (windowList.IndexOf(child) == -1)
        {
            windowList.Add(child);
        }

    }

    /**
     * remove window
     */
    private void removeWindow(NGUI_windowBase child)
    {
        int index = windowList.IndexOf(child);
        if (index != -1)
        {
            windowList.Remove(child);
        }
    }

    /// <summary>
    /// Destroys from the end of the list until four remain, which are the last added unless
    /// setWindowIndex moved them. Example: with six windows, indices 5 then 4 go.
    /// </summary>
    public void removeWindow4()
    {
        while (windowList.Count > 4)
        {
            NGUI_windowBase tempwindow = windowList[windowList.Count - 1];
            instance.removeWindow(tempwindow);
            tempwindow.destroy();
        }
    }

    private void sortDeth()
    {
        // The counter restarts on each call, so depths are handed out afresh in list order;
        // inactive windows are skipped and keep their old depth.
        DepthKit.reset();
        for (var i = 0; i < windowList.Count; i++)
        {
            if (windowList[i].gameObject.activeInHierarchy)
            {
                windowList[i].changeDepth(DepthKit.getDepth(windowList[i].DepthType));
            }
        }
    }

    public static WindowManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WindowManager();
            }

            return _instance;
        }
    }
    /// <summary>
    /// A prefab already under the scene is only moved to y -965 and returned, without show or depth
    /// sorting. Otherwise a registered window is shown again, or the prefab is instantiated from
    /// ab, keeps its bundle and is registered.
    /// </summary>
    public static NGUI_windowBase openWindow(AssetBundle ab, string perfabName, NGUI_windowBase fatherWindow)
    {
        GameObject gameObj = instance.getChildByName(perfabName);
        if (gameObj != null) gameObj.transform.localPosition = new Vector3(0, -965f, 0);
        if (gameObj != null) return gameObj.GetComponent<NGUI_windowBase>();
        NGUI_windowBase windowBase = getWindow(perfabName);

        if (windowBase != null)
        {
            windowBase.show();
        }
        else
        {
            windowBase = getWindow(perfabName);
            windowBase = ResourceManager.instance.InstantiateObj(ab, perfabName).GetComponent<NGUI_windowBase>();
            windowBase.SetFatherAssetBundle(ab);
            windowBase.show();
            instance.addWindow(perfabName, windowBase);
        }
        instance.sortDeth();
        return windowBase;
    }

    /// <summary>
    /// Places the object at y -965 and adds a one-shot, eased, 0.5 second position tween from there
    /// to 0, keeping z.
    /// </summary>
    public static void AddTweenPosition(GameObject obj)
    {
        obj.transform.localPosition = new Vector3(0, -965, obj.transform.localPosition.z);
        obj.AddComponent<TweenPosition>();
        obj.GetComponent<TweenPosition>().to = new Vector3(0, 0, obj.transform.localPosition.z);
        obj.GetComponent<TweenPosition>().from = new Vector3(0, -965, obj.transform.localPosition.z);
        obj.GetComponent<TweenPosition>().method = UITweener.Method.EaseInOut;
        obj.GetComponent<TweenPosition>().style = UITweener.Style.Once;
        obj.GetComponent<TweenPosition>().duration = 0.5f;
    }

    /// <summary>
    /// Alert gets a plain 0.3 second tween. Other windows get a 0.5 second curve that reaches 1.1
    /// at 0.6 of the time before ending at 1.
    /// </summary>
    public static void AddTweenScale(GameObject obj)
    {
        obj.transform.localScale = new Vector3(0.6f, 0.6f, 1);
        obj.AddComponent<TweenScale>();
        obj.GetComponent<TweenScale>().to = new Vector3(1f, 1f, 1f);
        obj.GetComponent<TweenScale>().from = new Vector3(0.6f, 0.6f, 1f);
        if (!obj.name.Equals("Alert"))
        {
            obj.GetComponent<TweenScale>().animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(0.6f, 1.1f, 0f, 0f), new Keyframe(1f, 1f, 1f, 0f));
            obj.GetComponent<TweenScale>().duration = 0.5f;
        }
        else
        {
            obj.GetComponent<TweenScale>().duration = 0.3f;
        }
        obj.GetComponent<TweenScale>().method = UITweener.Method.EaseInOut;
        obj.GetComponent<TweenScale>().style = UITweener.Style.Once;
    }

    /// <summary>
    /// Recentres the object even when it has no scale tween, then replays 0.6 to 1 over 0.3
    /// seconds.
    /// </summary>
    public static void PlayTweenScale(GameObject obj)
    {
        obj.transform.localPosition = new Vector3(0, 0, obj.transform.localPosition.z);
        if (obj.GetComponent<TweenScale>() == null) return;
        obj.GetComponent<TweenScale>().from = new Vector3(0.6f, 0.6f, 1f);
        obj.GetComponent<TweenScale>().to = new Vector3(1f, 1f, 1f);
        obj.GetComponent<TweenScale>().method = UITweener.Method.EaseInOut;
        obj.GetComponent<TweenScale>().style = UITweener.Style.Once;
        UITweener.Begin<TweenScale>(obj, 0.3f);
    }

    /// <summary>
    /// Coroutine: a null obj turns off both tweens so only the close step remains, and position
    /// takes priority over scale when both flags are set.
    /// </summary>
    public IEnumerator BackTweenInit(GameObject obj, bool isPopPosition, bool isPopScale, string closeName, bool runClose, bool destroy)
    {
        if (obj == null)
        {
            isPopPosition = isPopScale = false;
        }
        Vector3 From = Vector3.zero;
        if (isPopPosition)
        {
            // Swaps from and to so the same tween slides back out; they stay swapped afterwards.
            From = obj.GetComponent<TweenPosition>().from;
            obj.GetComponent<TweenPosition>().from = obj.GetComponent<TweenPosition>().to;
            obj.GetComponent<TweenPosition>().to = From;
            UITweener.Begin<TweenPosition>(obj, 0.5f);
        }
        else if (isPopScale)
        {
            // The new from is the previous to, normally 1, and the target becomes 0.6.
            obj.GetComponent<TweenScale>().animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(0.2f, 1.1f, 0f, 0f), new Keyframe(1f, 0, 1f, 0f));
            From = obj.GetComponent<TweenScale>().from;
            obj.GetComponent<TweenScale>().from = obj.GetComponent<TweenScale>().to;
            obj.GetComponent<TweenScale>().to = new Vector3(0.6f, 0.6f, 1f);
            UITweener.Begin<TweenScale>(obj, 0.3f);
        }
        // The wait of 0.18 seconds is shorter than either tween, so the close starts before the
        // animation ends.
        yield return new WaitForSeconds(0.18f);
        if (runClose)
        {
            closeWindow(closeName, destroy);
        }
    }
    /**
     * open window
     */
    public static NGUI_windowBase openWindow(string perfabName, NGUI_windowBase fatherWindow)
    {
        GameObject gameObj = instance.getChildByName(perfabName);
        NGUI_windowBase windowBase;
        if (gameObj != null)
        {
            windowBase = gameObj.GetComponent<NGUI_windowBase>();
            // addWindow adds no second entry for a listed window, but still reparents and renames
            // it.
            instance.addWindow(perfabName, windowBase);
            windowBase.FatherWindow = fatherWindow;
            if (windowBase.FatherWindow != null)
            {
                closeWindow(windowBase.FatherWindow.name, false);
            }
            windowBase.show();
            windowBase.windowState = GUI_state.NeverStart;

            windowBase.StartAnim();
            windowBase.init();
        }
        else
        {
            windowBase = getWindow(perfabName);
            if (windowBase != null)
            {
                windowBase.FatherWindow = fatherWindow;
                windowBase.show();
                if (windowBase.FatherWindow != null)
                {
                    closeWindow(windowBase.FatherWindow.name, false);
                }
            }
            else
            {
                // The instantiated prefab must carry an NGUI_windowBase component.
                windowBase = ResourceManager.instance.creatGameObject("scenes/windows/" + perfabName).GetComponent<NGUI_windowBase>();

                instance.addWindow(perfabName, windowBase);
                windowBase.FatherWindow = fatherWindow;
                windowBase.show();

                windowBase.init();
                if (windowBase.FatherWindow != null)
                {
                    closeWindow(windowBase.FatherWindow.name, false);
                }
            }
        }

        instance.sortDeth();
        return windowBase;
    }
    /// <summary>
    /// open window
    /// </summary>
    public static NGUI_windowBase openWindow(string perfabName)
    {
        return openWindow(perfabName, null);
    }
    /**
     * close window
     */
    public static void closeWindow<T>(string name, bool destroy, CallBackT<T> tBack)
        where T : NGUI_windowBase
    {
        NGUI_windowBase windowBase = getWindow(name);

        if (windowBase == null) return;
        windowBase.IsDestroy = destroy;

        if (tBack != null)
            tBack(windowBase.FatherWindow as T);


        windowBase.close();

        // Only a destroying close leaves the list; a plain close keeps the window registered, so
        // getWindow and openWindow find it again.
        if (destroy)
        {
            instance.removeWindow(windowBase);
        }
        
        instance.sortDeth();
    }

    public static void closeWindow(string name, bool destroy)
    {
        NGUI_windowBase windowBase = getWindow(name);

        if (windowBase == null) return;
        windowBase.IsDestroy = destroy;
        // The father is reopened first with the grandfather as its own father, so that call also
        // closes the grandfather without destroy; each destroying close walks back one level.
        if (windowBase.FatherWindow != null && destroy)
        {
            openWindow(windowBase.FatherWindow.name, windowBase.FatherWindow.FatherWindow);
        }
        if (destroy)
        {
            windowBase.windowState = GUI_state.normal;
        }
        windowBase.close();

        if (destroy)
        {
            instance.removeWindow(windowBase);
        }
        instance.sortDeth();
    }
    public static void closeWindow(string name)
    {
        closeWindow(name, false);
    }
    /**
     * close all window
     */
    public static void closeAll()
    {
        // Closes every listed window but keeps them all registered.
        for (var i = 0; i < windowList.Count; i++)
        {
            windowList[i].close();
        }
    }

    public static void closeAll(bool isDestroy)
    {
        if (isDestroy)
        {
            // Destroys while iterating the old list, then swaps in a new empty list instead of
            // removing entries inside the foreach.
            foreach (NGUI_windowBase w in windowList)
            {
                w.destroy();
            }
            windowList = new List<NGUI_windowBase>();
        }
        else
        {
            closeAll();
        }
    }
    /**
     * get window
     */
    public static NGUI_windowBase getWindow(string name)
    {
        // Matches the object name set by addWindow; the first match in list order wins.
        for (var i = 0; i < windowList.Count; i++)
        {
            if (windowList[i].name.Equals(name))
            {
                return windowList[i];
            }
        }
        return null;
    }

    /**
     * set window hide
     */
    public static void setWindowOpen(string name, bool show)
    {
        // With show true every other listed window is hidden, and with show false they are
        // reactivated; the named window, Alert, WindowUnionCity and WindowBattleCityFight are
        // never touched.
        for (var i = 0; i < windowList.Count; i++)
        {
            if (windowList[i].name.Equals("Alert") || windowList[i].name.Equals("WindowUnionCity") || windowList[i].name.Equals("WindowBattleCityFight"))
            {
                continue;
            }
            if (!windowList[i].name.Equals(name))
            {
                windowList[i].gameObject.SetActive(!show);
            }
        }
    }
    /**
     * 窗口显示设置
     */
    public static void setWindowLayer(int num)
    {
        // With more than num listed: if exactly five are listed and one is Alert, the first num
        // are activated, otherwise the first two are deactivated. With 1 to num listed, all are
        // activated. Example: num 4, five windows including Alert, activates indices 0 to 3.
        if (windowList.Count > num)
        {
            if (windowList.Count == 5 && isContentAlert())
            {
                for (int i = 0; i < num; i++)
                {
                    if (!windowList[i].gameObject.activeSelf)
                    {
                        windowList[i].gameObject.SetActive(true);
                    }
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    if (windowList[i].gameObject.activeSelf)
                    {
                        windowList[i].gameObject.SetActive(false);
                    }
                }
            }
        }
        else if (windowList.Count <= num && windowList.Count > 0)
        {
            for (int i = 0; i < windowList.Count; i++)
            {
                if (!windowList[i].gameObject.activeSelf)
                {
                    windowList[i].gameObject.SetActive(true);
                }
            }
        }
    }

    public static bool isContentAlert()
    {
        for (var i = 0; i < windowList.Count; i++)
        {
            if (windowList[i].name.Equals("Alert"))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets the named window to show and WindowWeather and WindowQueues to the opposite, leaving
    /// the rest alone; Alert and WindowBattleCityFight are skipped even when named.
    /// </summary>
    public static void setWindowUIOpen(string name, bool show)
    {
        for (var i = 0; i < windowList.Count; i++)
        {
            if (windowList[i].name.Equals("Alert") || windowList[i].name.Equals("WindowBattleCityFight"))
            {
                continue;
            }
            if (windowList[i].name.Equals(name))
            {
                windowList[i].gameObject.SetActive(show);
            }
            else if (windowList[i].name.Equals("WindowWeather"))
            {
                windowList[i].gameObject.SetActive(!show);
            }
            else if (windowList[i].name.Equals("WindowQueues"))
            {
                windowList[i].gameObject.SetActive(!show);
            }
        }
    }

    /// <summary>
    /// Reactivates all but Alert and WindowBattleCityFight, and only while the current scene is
    /// named SceneCity or SceneManor; elsewhere nothing changes.
    /// </summary>
    public static void setWindowAllOpen()
    {
        for (var i = 0; i < windowList.Count; i++)
        {
            if (windowList[i].name.Equals("Alert") || windowList[i].name.Equals("WindowBattleCityFight"))
            {
                continue;
            }
            if (SceneManager.instance.compareScene("SceneCity") || SceneManager.instance.compareScene("SceneManor"))
            {
                windowList[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Compares by reference, so only the same window object matches.
    /// </summary>
    public static int getWindowIndex(NGUI_windowBase child)
    {
        for (var i = 0; i < windowList.Count; i++)
        {
            if (windowList[i] == child) return i;
        }
        return -1;
    }

    /// <summary>
    /// Moves a listed window to list position depth, clamped after removal. sortDeth is not called
    /// here, so drawing order changes only at the next open or close. Example: with four windows,
    /// depth 9 leaves three after removal, clamps to 2, and inserts before the last entry.
    /// </summary>
    public static bool setWindowIndex(NGUI_windowBase child, int depth)
    {
        if (depth < 0) return false;
        int fromIndex = getWindowIndex(child);
        if (fromIndex == -1) return false;
        windowList.RemoveAt(fromIndex);

        depth = depth >= windowList.Count ? Mathf.Max(windowList.Count - 1, 0) : depth;
        windowList.Insert(depth, child);


        return true;
    }
}
