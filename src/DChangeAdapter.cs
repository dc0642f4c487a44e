/// <summary>
/// Adds empty virtual overloads of the DChangeListener double and long change methods on top of
/// ChangeAdapter, so subclasses override only what they need.
/// </summary>
public class DChangeAdapter : ChangeAdapter, ChangeListener, DChangeListener
{
    public virtual void change(object source, int type, double value)
    {

    }


    public virtual void change(object source, int type, double v1, double v2)
    {

    }


    public virtual void change(object source, int type, double v1, double v2, double v3)
    {

    }


    public virtual void change(object source, int type, long value)
    {

    }


    public virtual void change(object source, int type, long v1, long v2)
    {

    }


    public virtual void change(object source, int type, long v1, long v2, long v3)
    {

    }
}
