/*
 * Fills one skill row with the skill's icon and description, and its name with a level suffix when
 * the level is not 0. A label appears when checkStudy returns a nonzero code. update does nothing
 * while no skill is bound.
 */
using UnityEngine;

public class SkillItem:MonoBehaviour,IView
{
	public UIAtlas atlas;
	public UISprite headIcon;
	public UILabel nameLabel;
	public UILabel descLabel;
	public NGUI_buttonBase button;
	public NGUI_buttonBase helpButton;
	public UILabel canStudy;//可以学习状态为false也就是不可以学习状态为true
	private ChangeAttributeEffect _skill;
	public UISprite sprite;
	
	public void update(){
		if (skill != null){
			headIcon.spriteName = skill.getStyle();
			if (skill.getLevel() != 0){
				nameLabel.text = skill.getName() + StringKit.toLevel(skill.getLevel());
			}else{
				nameLabel.text = skill.getName();
			}

			descLabel.text = skill.getDesc();
		
			// A result of 0 hides the label. Any other code is passed into the "skill up error7"
			// text, shown in red.
			int check = TalentManager.checkStudy(skill.getSid(),Player.self);
			
			if(check == 0)//允许学习
			{
				canStudy.gameObject.SetActive(false);
			}
			else
			{
				canStudy.gameObject.SetActive(true);
				canStudy.text = ColorKit.setLabelColor(Translator.trans("skill up error7" , check.ToString()),UILabelColor.RED);
			}
		}
	}
	
	/// <summary>
	/// Setting the skill also binds the help button's data, so a help press delivers this skill.
	/// </summary>
	public ChangeAttributeEffect skill{
		get{return _skill;}
		set{
			_skill = value;
			helpButton.data = _skill;
		}
	}
	
}
