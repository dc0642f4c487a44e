/// <summary>
/// Implements every ChangeListener overload as an empty virtual method, so a subclass overrides
/// only the overloads it needs and silently ignores all other change calls.
/// </summary>
public class ChangeAdapter : ChangeListener
{
    public virtual void change(object source, int type)
    {

    }


    public virtual void change(object source, int type, int value)
    {

    }


    public virtual void change(object source, int type, int v1, int v2)
    {

    }


    public virtual void change(object source, int type, int v1, int v2, int v3)
    {

    }


    public virtual void change(object source, int type, int v1, long v2, int v3)
    {

    }


    public virtual void change(object source, int type, object value)
    {

    }


    public virtual void change(object source, int type, object v1, object v2)
    {

    }


    public virtual void change(object source, int type, object v1, object v2, object v3)
    {

    }
}
