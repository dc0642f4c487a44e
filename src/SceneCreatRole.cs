/// <summary>
/// Role creation scene: on init it closes the server list window if one is open, then opens the
/// role creation window.
/// </summary>
public class SceneCreatRole : SceneBase
{

    public override void init()
    {
        base.init();

        WindowServerList window = WindowManager.getWindow("WindowServerList") as WindowServerList;        
        if (window != null)
        {
            WindowManager.closeWindow("WindowServerList", true);
        }
        WindowManager.openWindow("WindowCreatRole");
        
    }
}
