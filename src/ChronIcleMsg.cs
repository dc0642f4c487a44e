/**
 * 记录登录数据
 */
public struct ChronIcleMsg
{
	// 第几天枚举记录类型
    public Annals annal;
    // 记录信息
    public string msg;
}
