/// <summary>
/// Extends ChangeListenerList with the DChangeListener double and long overloads, forwarding each
/// one in reverse order to every registered listener, like the base list does.
/// </summary>
public class DChangeListenerList : ChangeListenerList, ChangeListener, DChangeListener
{
    /// <summary>
    /// Unlike the base addListener, this overload does not skip a listener already present. Adding
    /// the same listener twice makes it receive each event twice.
    /// </summary>
    public void addListener(DChangeListener listener)
    {
        if (listener != null)
        {
            listenerArray.add(listener);
        }
    }


    public void change(object source, int type, double value)
    {
        // Every entry is cast to DChangeListener, so when these overloads are used, every listener
        // in the list must implement it. That includes listeners added through the base
        // addListener, or the cast throws InvalidCastException.
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((DChangeListener)ls[i]).change(source, type, value);
        }
    }


    public void change(object source, int type, double v1, double v2)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((DChangeListener)ls[i]).change(source, type, v1, v2);
        }
    }


    public void change(object source, int type, double v1, double v2, double v3)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((DChangeListener)ls[i]).change(source, type, v1, v2, v3);
        }
    }


    public void change(object source, int type, long value)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((DChangeListener)ls[i]).change(source, type, value);
        }
    }


    public void change(object source, int type, long v1, long v2)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((DChangeListener)ls[i]).change(source, type, v1, v2);
        }
    }


    public void change(object source, int type, long v1, long v2, long v3)
    {
        object[] ls = listenerArray.getArray();
        for (int i = ls.Length - 1; i >= 0; i--)
        {
            ((DChangeListener)ls[i]).change(source, type, v1, v2, v3);
        }
    }
}
