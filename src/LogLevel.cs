/// <summary>
/// log 输出级别
/// </summary>
public enum LogLevel
{
    /// <summary>
    /// Each level is the bitwise OR of its own weight and every lower weight. For example, info 7 =
    /// 4|2|1.
    /// </summary>
    debug       =15,
    info        =7,
    warning     =3,
    error       =1,

    // ！--- 有权重的输出值
    debug_level =8,
    info_level  =4,
    warning_level =2,
    /// <summary>
    /// This is 1, the same as error, so the two names are interchangeable.
    /// </summary>
    error_level =1,
}
