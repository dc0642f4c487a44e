/// <summary>
/// Acts as a composite listener: it keeps listeners in an ObjectArray and implements ChangeListener
/// itself, forwarding each change overload to every registered listener. Because it is a
/// ChangeListener, one list can be registered inside another. Each dispatch loop works on the array
/// returned by getArray when that call starts.
/// </summary>
public class ChangeListenerList : ChangeListener
{
    protected ObjectArray listenerArray = new ObjectArray();

    /// <summary>
    /// 长度
    /// </summary>
    /// <returns>The size.</returns>
    public int size()
    {
        return listenerArray.size();
    }
    /// <summary>
    /// 获取监听列表
    /// </summary>
    /// <returns>The listeners.</returns>
    public object[] getListeners()
    {
        return listenerArray.getArray();
    }
    /// <summary>
    /// 添加监听
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void addListener(ChangeListener listener)
    {
        // Null and already-registered listeners are ignored, so a listener added twice through
        // this method still receives each event once.
        if (listener != null && !listenerArray.contain(listener))
        {
            listenerArray.add(listener);
        }
    }
    /// <summary>
    /// 移除监听
    /// </summary>
    /// <param name="listener">Listener.</param>
    public void removeListener(ChangeListener listener)
    {
        // Removes only the given listener, while removeListeners below empties the whole list.
        listenerArray.remove(listener);
    }
    /// <summary>
    /// 清除监听
    /// </summary>
    public void removeListeners()
    {
        listenerArray.clear();
    }

    public virtual void change(object source, int type)
    {
        object[] ls = listenerArray.getArray();
        // Listeners are notified from last added to first. The same reverse order is used by every
        // overload below.
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((ChangeListener)ls[i]).change(source, type);
        }
    }


    public virtual void change(object source, int type, int value)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((ChangeListener)ls[i]).change(source, type, value);
        }
    }


    public virtual void change(object source, int type, int v1, int v2)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((ChangeListener)ls[i]).change(source, type, v1, v2);
        }
    }


    public virtual void change(object source, int type, int v1, int v2, int v3)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((ChangeListener)ls[i]).change(source, type, v1, v2, v3);
        }
    }


    public virtual void change(object source, int type, int v1, long v2, int v3)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((ChangeListener)ls[i]).change(source, type, v1, v2, v3);
        }
    }


    public virtual void change(object source, int type, object value1)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((ChangeListener)ls[i]).change(source, type, value1);
        }
    }


    public virtual void change(object source, int type, object v1, object v2)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((ChangeListener)ls[i]).change(source, type, v1, v2);
        }
    }


    public virtual void change(object source, int type, object v1, object v2, object v3)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((ChangeListener)ls[i]).change(source, type, v1, v2, v3);
        }
    }
}
