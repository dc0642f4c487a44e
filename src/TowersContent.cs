/*
 * Fills the upgrade detail panel for one guard. It first clears the table and checks whether the
 * prerequisite guard is met. It then shows the guard's current attack and life as read from the
 * player's base, and adds a single cost row for the crystal the upgrade uses. setGuard is the
 * entry point, and it is called again after a successful upgrade so the panel reflects the new
 * level. upButton carries the guard so the window can send the upgrade request for it.
 */
using UnityEngine;
 
public class TowersContent : MonoBehaviour {
	public Towersoldier_box towerBox;
	public UITable tableContent;
	public NGUI_buttonBase upButton;
	public GameObject close;
	public GameObject open;
	private Guard guard;

	public void setGuard(Guard guard){
			this.guard = guard;
			loadNeedItem();
	}

	private void loadNeedItem(){
			TransformKit.destroyChilds(tableContent.transform);		//清除旧的数据
			ManorBases manorBases = Player.self.getManorBases();	    //玩家城区基地                      
			// A prerequisite sid of 0 means no other guard is needed, so isHave stays true.
			int sid = guard.getNeedGuardSid();			//所需英雄Sid
			bool isHave = true;											//检查基地和玩家是否有所需英雄
			Guard needGuard = null;
			//获取所需英雄信息
			if(sid != 0){
					//获取玩家基地所需英雄信息              
					needGuard = manorBases.getGuard(sid);    
					if(needGuard == null){									//没找到说明不存在
							isHave = false;
							// An unowned prerequisite is still created as a sample so that its
							// name can appear in the limit label.
							needGuard = Guard.factory.newSample(sid) as Guard ;
					}else{
							// The requirement is met when the owned prerequisite's level is at
							// least the level required for this guard's current level; for
							// example, owned level 3 against a requirement of 3 counts as met.
							isHave = needGuard.getLevel() >= guard.getNeedGuardLevels(guard.getLevel())  ? true : false ;
					}
			} 
    
			//显示英雄框
			//攻击力
			int attackSid = guard.getEffectSids()[Guard.ATTACK];
			//基地当前英雄属性
			ChangeAttributeEffect effectMe = null; 
			//寻找玩家英雄属性
			effectMe = manorBases.getEffect(attackSid); 
			// An effect the base has not unlocked is read from a level-0 sample, so the label
			// shows the base value instead of failing.
			if(effectMe == null){
					effectMe = ChangeAttributeEffect.factory.newSample(attackSid) as ChangeAttributeEffect;
					//默认为0级
					effectMe.setLevel(0);
			} 
			// The cast truncates, so a value of 12.7 is shown as 12.
			int attack = (int)effectMe.getValue();

			//生命值
			int lifeSid = guard.getEffectSids()[Guard.LIFE];   
			//基地当前英雄属性
			effectMe = null; 
			//寻找玩家英雄属性
			effectMe = manorBases.getEffect(lifeSid); 
			if(effectMe == null){
					effectMe = ChangeAttributeEffect.factory.newSample(lifeSid) as ChangeAttributeEffect;
					//默认为0级
					effectMe.setLevel(0);
			} 
			int life = (int)effectMe.getValue();

			//修改英雄属性
			towerBox.iconGrid.spriteName = guard.getIcon();
			towerBox.nameLvLabel.text = Translator.trans("camp_PlayNameLevel",guard.getName(),guard.getLevel().ToString());
			if(isHave){
					towerBox.lifeAddLabel.text = life.ToString();
					towerBox.attackAddLabel.text = attack.ToString();
					close.SetActive (false);
					open.SetActive (true);
			}else{  
					towerBox.limitLabel.text = Translator.trans("need_describe",needGuard.getName(),guard.getNeedGuardLevels(guard.getLevel()).ToString());
					open.SetActive (false);
					close.SetActive (true);
			}
			//晶石添加
			WindowBuildItem windowBuildAdd = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();
			// Reparenting keeps the world transform, so the local position and scale are reset
			// right after to place the row inside the table.
			windowBuildAdd.transform.parent = tableContent.transform;
			windowBuildAdd.transform.localPosition = new Vector3(0, 0, -10);
			windowBuildAdd.transform.localScale = new Vector3(1, 1, 1);
			windowBuildAdd.name = "" + 0;
        
			int cystal =  guard.getPropSid ();                              //晶石id
			Prop prop = (Prop)Prop.factory.newSample(cystal);                    //创建晶石Prop信息 
			// The amount is for the current level, which matches what the upgrade reply deducts
			// before it raises the level.
			prop.setNums(guard.getPropNum (guard.getLevel()));              //数量
			// Whether the bundle can cover the cost decides the colour of the player's own count
			// shown beside it.
			bool numIsEnough = Player.self.getBundle().checkDecrProp(prop.getSid(),prop.getNums());
			string needleft = prop.getName();
			string needright = prop.getNums().ToString();
			string playleft = ColorKit.setLabelColor(Player.self.getBundle().getPropCount(cystal).ToString(),numIsEnough?UILabelColor.ENOUGH_COLOR:UILabelColor.NOENOUGH_COLOR);
			string propIcon =  "icon_ui_" + StringKit.getLastWord(prop.getStyle(),"_");
			windowBuildAdd.setData(propIcon,numIsEnough,needleft,needright,playleft);  
			upButton.data = guard;
			// Asks UITable to lay out the newly added row.
			tableContent.repositionNow = true;
     }
}
