/*
 * Base window that is also a ChangeListener, so it can be registered with a scene, and that keeps
 * its own listener list for change notifications. Its lifecycle hooks (init, show, close,
 * UpdateReferesh, update) do nothing here and are for subclasses. destroy unregisters the window
 * from the current scene, clears its own listeners and destroys it at once.
 */
using UnityEngine;

public class WindowBase :MonoBehaviour, ChangeListener
{
    private ChangeListenerList eventDispacher = new ChangeListenerList();

    //是否有打开窗口的特效 新的ui框架 已经没有这个类了
    public bool isPopScale = false;
    //是否预压特效 默认有预压特效
    public bool isPopEffect = true;
    public virtual void init()
    {
    }

    public virtual void show()
    {
    }

    public virtual void close()
    {
    }

    public virtual void UpdateReferesh()
    {

    }

    public virtual void update()
    {

    }

    public virtual void destroy()
    {
        Log.debug(this.name + " destroy");
        //消除场景中的监听
        SceneManager.instance.getScene().removeListener(this);
        removeListeners();
        //截断了gameObject的挂载窗口的go机制。
        DestroyImmediate(this.gameObject);
        DestroyImmediate(this);
    }

    #region eventDispacher
    public void addListener(ChangeListener listener)
    {
        eventDispacher.addListener(listener);
    }
    public virtual void removeListener(ChangeListener listener)
    {
        eventDispacher.removeListener(listener);
    }

    public virtual void removeListeners()
    {
        eventDispacher.removeListeners();
    }

    /// <summary>
    /// These overloads forward unchanged to this window's own dispatcher. The scene calls change on
    /// the window as a listener, which passes the event on to the window's listeners.
    /// </summary>
    public virtual void change(object source, int type)
    {
        eventDispacher.change(source, type);
    }
    public virtual void change(object source, int type, int value)
    {
        eventDispacher.change(source, type, value);
    }
    public virtual void change(object source, int type, int v1, int v2)
    {
        eventDispacher.change(source, type, v1, v2);
    }
    public virtual void change(object source, int type, int v1, int v2, int v3)
    {
        eventDispacher.change(source, type, v1, v2, v3);
    }
    public virtual void change(object source, int type, int v1, long v2, int v3)
    {
        eventDispacher.change(source, type, v1, v2, v3);
    }
    public virtual void change(object source, int type, object value)
    {
        eventDispacher.change(source, type, value);
    }
    public virtual void change(object source, int type, object v1, object v2)
    {
        eventDispacher.change(source, type, v1, v2);
    }
    public virtual void change(object source, int type, object v1, object v2, object v3)
    {
        eventDispacher.change(source, type, v1, v2, v3);
    }

    #endregion

    /// <summary>
    /// Logs only. Listener cleanup happens in destroy, not here.
    /// </summary>
    public virtual void OnDestroy()
    {
        Log.debug("The Window [" + this.ToString() + "] has be Destroy.");
    }
}
