/*
 * A Sample with a name; its ToString appends "[name=...]" to the base class text.
 */
using System;


/// <summary>
/// 角色
/// </summary>

public class Role : Sample
{
    protected String name;

    public Role()
    {
    }

    public String getName()
    {
        return name;
    }

    public void setName(String name)
    {
        this.name = name;
    }

    public override String ToString()
    {
        return base.ToString() + "[name=" + name +  "]";
    }
}
