/*
 * Fills the talent name, description and icon arrays. begin triggers update, which runs
 * CheckEffect over index ranges 0–4 through 20–24, one for each slot 0 to 4.
 */
using UnityEngine;

//界面，触发单独的天赋信息打开
public class WindowSkillDesc : NGUI_windowBase 
{
	public UILabel[] skillName;		//两个天赋的名字集合
	public UILabel[] skillDes;			//对应天赋的描述集合
	public UISprite[] skillIco;			//对应天赋的ICO集合

	public WindowSkillDesc() {
		
	}
	
	protected override void begin() {
		base.begin();
		
		update();
	}
	
	
	public override void update( ) {
		base.update();
		
			CheckEffect(0,4,0);
			CheckEffect(5,9,1);
			CheckEffect(10,14,2);
			CheckEffect(15,19,3);
			CheckEffect(20,24,4);
	}
	
	private void CheckEffect(int firstInt , int overInt , int effectInt)
	{
	}
}
