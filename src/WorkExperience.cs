/*
 * Holds a work-period text and a company name as string properties. Clone makes a MemberwiseClone,
 * so the copy shares the same string references, which cannot be changed in place.
 */
using System;

public class WorkExperience : ICloneable
{
    private string workDate;
    private string company;

    public WorkExperience()
    {
    }


    /// <summary>
    /// 时间
    /// </summary>
    public String WorkDate
    {
        get { return this.workDate; }
        set { this.workDate = value; }
    }


    /// <summary>
    /// 公司
    /// </summary>
    public String Company
    {
        get { return company; }
        set { company = value; }

    }

    public Object Clone()
    {
        return this.MemberwiseClone();
    }
}
