/*
 * Sub target row. setData shows the award button only while the task is claimable and a status
 * sprite otherwise. It then writes the name, description, icon and a progress label, and lays out
 * the reward from the task's Award. setGifts walks experience, renown, resources and the prop
 * lists in a fixed order, and addGrid creates a GiftItem for each entry, keeping only the first
 * four. Update applies the state visuals again when the task state differs from the one setData
 * saw.
 */
using UnityEngine;

public class WindowTargetBox_2 : MonoBehaviour {

	public NGUI_buttonBase awardButton;
	public UISprite sprite;
	public UISprite icon;
	public UILabel name;
	public UILabel describe;
	public UILabel process;
	public Transform content;
	
	public static string GOT ="ui_nogetaward_sign";
	
	public static string NOFINISH ="ui_sing_noaward";
	
	private TargetTask task;
	private int state;

	public void setData(TargetTask task,ManorBases bases) {
		this.task = task;
		state = task.getGetState();
		if (task.getGetState() == TargetTask.STATE2) {//已完成 可领取
			sprite.gameObject.SetActive(false);
			awardButton.gameObject.SetActive(true);
			awardButton.data=task;
		}else {
			sprite.gameObject.SetActive(true);
			awardButton.gameObject.SetActive(false);
			if (task.getGetState() == TargetTask.STATE1) {//未完成
				sprite.spriteName=NOFINISH;
			}
			if (task.getGetState() == TargetTask.STATE3) {//已领取
				sprite.spriteName=GOT;
			}
		}
	
		this.name.text=task.getName();
		this.describe.text=task.getDescribe();
		this.icon.spriteName = task.getStyle();
		// Progress shows only for counted tasks, those with maxNum above 0, that are not yet
		// claimed; e.g. the translated prefix followed by 3/10.
		if (task.getMaxNum() > 0 && task.getGetState()!= TargetTask.STATE3) {
			process.gameObject.SetActive(true);
			this.process.text = Translator.trans("WindowTarget_Box2_proccess")+task.getNum()+"/"+task.getMaxNum();
		}else {
			process.gameObject.SetActive(false);
		}
		int awardSid = task.getAwardSid();
		Award award = (Award)Award.factory.getSample(awardSid);
		setGifts(award);
	}

	public void Update() {
		if (task.getGetState() != state) {
			//数据初始化可能在初始化数据之前
			if (task.getGetState() == TargetTask.STATE2) {//已完成 可领取
				sprite.gameObject.SetActive(false);
				awardButton.gameObject.SetActive(true);
				awardButton.data=task;
			}else {
				sprite.gameObject.SetActive(true);
				awardButton.gameObject.SetActive(false);
				if (task.getGetState() == TargetTask.STATE1) {//未完成
					sprite.spriteName=NOFINISH;
				}
				if (task.getGetState() == TargetTask.STATE3) {//已领取
					sprite.spriteName=GOT;
				}
			}
		}
	}

	private void setGifts(Award award) {
		// Clears earlier gift items, so a repeated setData does not stack them.
		TransformKit.destroyChilds(this.content);
		int money = award.getMoney();
		int exp = award.getExp();
		int food = award.getFood();
		int iron = award.getIron();
		int ginger = award.getGinger();
		int leather = award.getLeather();
		int wood = award.getWood();

		//name:index 显示层次顺序
		int index=0;
		int renownExp = award.getRenownExp();
		if (exp > 0) {
			index++;
			addGrid("icon_exp",Translator.trans("exp")+"*"+exp,index);
		}
		if (renownExp > 0) {
			index++;
			addGrid("icon_renown",Translator.trans("renown")+"*"+renownExp,index);
		}
		if (money > 0) {
			index++;
			addGrid("icon_money",Translator.trans("money")+"*"+money,index);
		}
		if (food > 0) {
			index++;
			addGrid("icon_food",Translator.trans("food")+"*"+food,index);
		}
		if (iron > 0) {
			index++;
			addGrid("icon_iron",Translator.trans("iron")+"*"+iron,index);

		}
		if (ginger > 0) {
			index++;
			addGrid("icon_vigor",Translator.trans("WindowVigor")+"*"+ginger,index);
		}
		if (leather > 0) {
			index++;
			addGrid("icon_leather",Translator.trans("leather")+"*"+leather,index);
		}
		if (wood > 0) {
			index++;
			addGrid("icon_wood",Translator.trans("wood")+"*"+wood,index);
		}
		
		Prop[] props = award.getNormalProps();
		if (props != null) {
			for (int i = 0; i < props.Length; i++) {
				index++;
				addGrid(props[i].getStyle(),props[i].getName()+"*"+props[i].getNums(),index);
			}
		}
		
		props = award.getProps();
		if (props != null) {
			for (int i = 0; i < props.Length; i++) {
				index++;
				addGrid(props[i].getStyle(),props[i].getName()+"*"+props[i].getNums(),index);
			}
		}

		// Random props show one generic icon labelled 1, however many the list holds, and only
		// when the list is not null.
		props = award.getRandomProps();
		if (props != null) {
			index++;
			addGrid("icon_prop_random","1",index);
		}
	}

	private void addGrid(string spriteName, string name, int index) {
		// Entries past the fourth are dropped; e.g. with exp, money and three props, only exp,
		// money and the first two props appear.
		if (index > 4) {
			return;
		}
		GameObject button =  ResourceManager.instance.creatGameObject("scenes/windows/gift/GiftItem");
		button.transform.parent = content;
		// Items sit 110 units apart, starting at x 0; e.g. index 3 goes to x 220.
		button.transform.localPosition = new Vector3((index-1)*110, 0, -2);
		button.transform.localScale = new Vector3(1, 1, 1);
		// The zero-padded name, e.g. 000003, carries the display order noted in setGifts.
		button.name = index.ToString("D6");
		button.GetComponent<GiftItem>().setData(spriteName,name);
	}
}
