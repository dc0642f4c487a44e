/*
 * Shows the player's exploit value from the manor bases under a translated title. On change type
 * 3010 it opens the shared help window with one fixed label. Type 3011 and the other change
 * overloads do nothing.
 */
using UnityEngine;

public class FeatsItem : MonoBehaviour, IView, ChangeListener
{
    public UISprite headIcon;
    public UILabel nameLabel;
    public UILabel featsLabel;

    /// <summary>
    /// Reads the value through Player.self on each call, so it reflects the player's state at the
    /// moment update runs.
    /// </summary>
    public void update()
    {
        Player p = Player.self;
        nameLabel.text = Translator.trans("feats");
        featsLabel.text = Player.self.getManorBases().getExploit().ToString();
         
    }

    public void change(object source, int type)
    {
        if (type == 3011)
		{
        }
        else if (type == 3010)
        {
            WindowRoleHelpTips windowRoleHelpTips = WindowManager.openWindow("WindowRoleHelpTips") as WindowRoleHelpTips;
            windowRoleHelpTips.addLabel("@WindowPlayFeatsHelp1");
        }
    }

    public void change(object source, int type, int value)
	{
    }

    public void change(object source, int type, int v1, int v2)
	{
    }

    public void change(object source, int type, int v1, int v2, int v3)
	{
    }

    public void change(object source, int type, int v1, long v2, int v3)
	{
    }

    public void change(object source, int type, object value)
	{
    }

    public void change(object source, int type, object v1, object v2)
	{
    }

    public void change(object source, int type, object v1, object v2, object v3)
	{
    }
}
