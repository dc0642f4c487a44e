/// <summary>
/// Values run in declaration order from 0, with DEPTH_UI at 5. The trailing comments count from
/// DEPTH_FORONE and are not the enum values.
/// </summary>
public enum DepthWindow
{
    DEPTH_BACK,//后台
    DEPTH_NORMAL,//不常用的窗口
    DEPTH_TOP,//常用但是不遮挡任何
    DEPTH_MESSAGE,//信息窗口
    DEPTH_LOADING,//登录界面
	DEPTH_UI,   // 主界面的UI,一下功能的基础，界面
	DEPTH_FORONE,//UI区域内的第一个界面窗口层，如 资源窗口，技能窗口一类
	DEPTH_FORTWO, //2
	DEPTH_FORTHR,//3
	DEPTH_FORFOUR,  // 4
    DEPTH_FORSIX,   //5
	DEPTH_FORSEVEN,  // 6
    DEPTH_FORENGITH,    // 7
	DEPTH_THIRTEEN,  // 8
}
