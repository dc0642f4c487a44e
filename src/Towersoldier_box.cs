/*
 * Binds one guard to a list row. It checks the prerequisite guard the same way the detail panel
 * does, then shows either the life and attack values or a label naming the required guard and
 * level. The guard is kept on the row and copied onto the buttons' data, so click handlers can
 * tell which guard the row stands for.
 */
using UnityEngine;

public class Towersoldier_box : ItemBase {

	public GameObject openObj;
	public GameObject limitObj;
	public UILabel limitLabel;
	public IconGrid iconGrid;
	public UILabel nameLvLabel;
	public UILabel lifeAddLabel;
	public UILabel attackAddLabel;
	public NGUI_buttonBase button;
	public NGUI_buttonBase helpButton;
	private Guard guard;
	public bool isopen;

	public void setData(Guard guard){
		this.guard = guard;	
		ManorBases manorBases = Player.self.getManorBases();  //玩家城区基地
		
		//获取所需英雄信息
		int sid = guard.getNeedGuardSid();
		// The result stays true when there is no prerequisite (sid 0), and it picks which of
		// openObj and limitObj is shown.
		bool isHave = true;
		Guard needGuard = null;
		if(sid != 0){
				//获取玩家基地所需英雄信息             
				needGuard = manorBases.getGuard(sid);    
				if(needGuard == null){
						isHave = false;
						needGuard = Guard.factory.newSample(sid) as Guard ;
				}else{
						isHave = needGuard.getLevel() >= guard.getNeedGuardLevels(guard.getLevel())   ? true : false ;
				}
		} 
    
		//显示英雄框
		//攻击
		int attackSid = guard.getEffectSids()[Guard.ATTACK];
		ChangeAttributeEffect effectMe = null; 
		//寻找玩家英雄属性
		effectMe = manorBases.getEffect(attackSid); 
		if(effectMe == null){
				effectMe = ChangeAttributeEffect.factory.newSample(attackSid) as ChangeAttributeEffect;
				effectMe.setLevel(0);
		} 
		// The value is kept as a double, so 12.5 shows as "12.5" here, while the detail panel
		// shows 12.
		double attack = effectMe.getValue();
		
		//生命
		int lifeSid = guard.getEffectSids()[Guard.LIFE];
		effectMe = null; 
		//寻找玩家英雄属性
		effectMe = manorBases.getEffect(lifeSid); 
		if(effectMe == null){
				effectMe = ChangeAttributeEffect.factory.newSample(lifeSid) as ChangeAttributeEffect;
				effectMe.setLevel(0);
		} 
		double life = effectMe.getValue();
		setShow(isHave);
		iconGrid.spriteName = guard.getIcon();
		nameLvLabel.text = Translator.trans("camp_PlayNameLevel",guard.getName(),guard.getLevel().ToString());
		if(isHave){
				lifeAddLabel.text = life.ToString();
        		attackAddLabel.text = attack.ToString();
		}else{
        		limitLabel.text = Translator.trans("need_describe",needGuard.getName(),guard.getNeedGuardLevels(guard.getLevel()).ToString());
        }
		// isopen records the prerequisite result so that other code can read it from the row.
		isopen = isHave;
        button.data = guard;
       // helpButton may be absent on the row, whereas button is always assigned.
       if(helpButton != null) helpButton.data = guard;
	}

	private void setShow(bool isOpen){
			openObj.SetActive(isOpen);
			limitObj.SetActive(!isOpen);
	}

	public Guard getGuard(){
			return guard;
	}
}
