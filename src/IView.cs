/// <summary>
/// 界面窗口接口
/// 规范所有的窗口必须遵循的方法
/// </summary>
interface IView
{
	/// <summary>
	/// Calling this should redraw the window from current data.
	/// </summary>
	void update();    // 重新刷新界面
}
