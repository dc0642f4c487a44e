/**
 * 记录登录数据
 */
public struct JudgeMsg
{
    /// <summary>
    /// A default JudgeMsg has msg null and index zero.
    /// </summary>
    public string msg;
    public int index;
}
