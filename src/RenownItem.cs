/*
 * Shows the player's renown level and progress toward the next level. Event 3009 opens the welfare
 * window on top of the player window, and event 3008 opens a help tip with three text lines.
 */
using UnityEngine;

public class RenownItem:MonoBehaviour,IView,ChangeListener
{
	public UISprite headIcon;
	public UILabel nameLabel;
	public UILabel percentLabel;
	public UISlider slider;
	
	public void update(){
		Player player = Player.self;
		nameLabel.text =  Translator.trans("renown") + " LV." + player.getRenownLevel();
		// Progress is exp divided by RENOWN_LEVEL_EXPS at level minus one, so level 1 uses entry 0
		// and the level must be at least 1. For example, 50 exp with a threshold of 200 gives
		// 0.25; the float casts avoid integer division.
		float percent = (float)player.getRenownExp()/(float)Player.RENOWN_LEVEL_EXPS[player.getRenownLevel()-1];
		percentLabel.text = player.getRenownExp() + "/" + Player.RENOWN_LEVEL_EXPS[player.getRenownLevel() - 1];
		slider.sliderValue = percent;
	}
	
	public void change(object source, int type){
		if (type == 3009){
			WindowManager.openWindow("WindowWelfare", WindowManager.getWindow("WindowPlayer"));
		}
		else if(type == 3008){
			WindowRoleHelpTips w = WindowManager.openWindow("WindowRoleHelpTips") as WindowRoleHelpTips;
			w.addLabel("@renown desc1");
			w.addLabel("@renown desc2");
			w.addLabel("@renown desc3");
		}
	}
	
	/// <summary>
	/// The other change overloads are empty.
	/// </summary>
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
