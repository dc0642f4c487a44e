/*
 * Shows the talent skills as a grid of rows with a detail panel (SkillMore), and turns its button
 * events into server requests whose replies come back through action. Upgrading runs upSkill,
 * which sends request 1012 with sub-byte 1 and is answered under "upSkill". Buying the missing
 * books and upgrading runs buyUplevel, which asks 1015 for a unit price. The "singlePropPrice"
 * reply then goes to yesFun, which sends 1012 with sub-byte 2, answered under "buySkillBookUp". A
 * reset goes through a confirmation to resetTalent, which sends 1012 with sub-byte 3. The pressed
 * button's collider, _currentSkill and price are shared across these steps, and init must run
 * before update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PanelSkill:MonoBehaviour,IView,ActionListener,ChangeListener
{
	private List<ChangeAttributeEffect> skills;
	public SkillItem skillItem;
	public Transform content;
	public UIGrid grid;
	public SkillMore skillMore;
	/// <summary>
	/// One row per skill, built by init; update writes to row i for each entry getEffects returns,
	/// so it relies on the list being no longer than it was at init.
	/// </summary>
	private SkillItem[] _skillItems;
	//点击升级技能
	private ChangeAttributeEffect _currentSkill;
	/// <summary>
	/// Unit price of one skill book from the 1015 reply; yesFun multiplies it by the number of
	/// books still missing.
	/// </summary>
	private int price;
	/// <summary>
	/// Static, so it is shared by every panel and outlives this one. A skill id is added the first
	/// time yesFun runs for it, before the gold check. Once the id is present, the price reply
	/// calls yesFun directly instead of asking for confirmation.
	/// </summary>
	public static IntKeyHashMap map = new IntKeyHashMap();
	/// <summary>
	/// Collider of the last pressed upgrade or buy button. It is disabled on press and re-enabled
	/// on local check failures and in the reply handlers.
	/// </summary>
	private BoxCollider button;
	
	private bool isLoadWindow;
	
	// Use this for initialization
	public void init()
	{
		// Removes any old rows, then makes one skillItem prefab per skill under the grid, named by
		// its index, with the skill bound to both the row and its button data.
		TransformKit.destroyChilds(grid.transform);
		skills = TalentManager.getEffects();
		_skillItems = new SkillItem[skills.Count];
		for (int i =  0;i < skills.Count;i++){
			SkillItem item = ResourceManager.instance.creatGameObject("scenes/windows/player/skillItem").GetComponent<SkillItem>();
			item.transform.parent = grid.gameObject.transform;
			// Reparenting keeps the world transform, so scale and position are reset to grid-local
			// defaults before the grid lays the rows out.
			item.transform.localScale = Vector3.one;
			item.transform.localPosition = Vector3.zero;
			_skillItems[i]  = item;
			item.name = i.ToString();
			item.skill = skills[i];
			
			item.gameObject.SetActive(true);
			item.button.data = skills[i];
		}
		
		// Has the grid reposition its new children, then update fills in their contents.
		grid.repositionNow = true;
		
		update();
	}
	
	public void update()
	{
		// Re-reads the effects on every call, so each row and its button data point to the current
		// objects after an upgrade or reset.
		skills = TalentManager.getEffects();
		for (int i =  0;i < skills.Count;i++){
			_skillItems[i].skill = skills[i];
			_skillItems[i].update();
			_skillItems[i].button.data = skills[i];
		}
	}
	
	/// <summary>
	/// Dispatches on the event type code, and every branch reads the skill from the source button's
	/// data. In the upgrade and buy branches, a collider that is already disabled means a request
	/// is still pending, so a repeat press does nothing.
	/// </summary>
	public void change(object source, int type){
		
		if(type == 3014){//技能升级按钮
			button = ((NGUI_buttonBase)source).gameObject.GetComponent<BoxCollider>();
			if (!button.enabled)
			{
				return;
			}
			button.enabled = false;
			ChangeAttributeEffect skill = (ChangeAttributeEffect)((NGUI_buttonBase)source).data;

			upSkill(skill);
			NGUIPosition.ContinueGuide(34);
		}
		else if(type == 3065)//点击购买升级事件
		{
			button = ((NGUI_buttonBase)source).gameObject.GetComponent<BoxCollider>();
			if (!button.enabled)
			{
				return;
			}
			button.enabled = false;
			ChangeAttributeEffect skill = (ChangeAttributeEffect)((NGUI_buttonBase)source).data;
			buyUplevel(skill);
			NGUIPosition.ContinueGuide(34);
		}
		else if(type == 3013){//点击技能帮助按钮
			WindowSkillUpTips w = WindowManager.openWindow("WindowSkillUpTips") as WindowSkillUpTips;
			w.skill = ((NGUI_buttonBase)source).data as ChangeAttributeEffect;
			w.update();
		}
		else if(type == 3016){//点击图片
			ChangeAttributeEffect magic = (ChangeAttributeEffect)((NGUI_buttonBase)source).data;
			skillMore.gameObject.SetActive(true);
			content.gameObject.SetActive(false);
			skillMore.skill = magic;
			skillMore.update();
			NGUIPosition.ContinueGuide(33);
		}
		else if (type == 3015){//点击返回按钮
			skillMore.gameObject.SetActive(false);
			content.gameObject.SetActive(true);
		}
		else if(type == 112)//技能重置按钮
		{
			ChangeAttributeEffect skill = (ChangeAttributeEffect)((NGUI_buttonBase)source).data;
			// A result of 0 asks for confirmation showing the GOLD_CONSUME19 cost, and resetTalent
			// runs on OK. A result of 2 reports the gold shortfall, for example a cost of 100 with
			// 40 gold shows 60. Any other code is appended to a tip key, for example 3 gives
			// "@skill reset result3".
			int check = TalentManager.checkReset(skill.getSid());
			if(check == 0)
			{
				_currentSkill = skill;
				Alert.show("@alert",Translator.trans("skill reset describe",GoldConsumeKit.GOLD_CONSUME19.ToString()),resetTalent,"@ok","@cancle");
			}
			else if(check == 2){
				GoldLackKit.noGold("WindowMagicT10", (GoldConsumeKit.GOLD_CONSUME19 - Player.self.getTolGold()).ToString());
			}
			else{
				Tips.show("@skill reset result" + check);
			}
		}
	}
	
	private IEnumerator OpenLoad(float wtime){
		yield return new WaitForSeconds(wtime);
		WindowManager.openWindow("WindowLoading");
		
	}
	
	/// <summary>
	/// Checks the upgrade locally with checkUp first. Only a result of 0 opens the loading window
	/// and sends the skill id. A failure re-enables the button and shows an alert keyed by the
	/// code.
	/// </summary>
	public void upSkill(ChangeAttributeEffect skill){
		
		Player player = Player.self;
		_currentSkill = skill;
		int check = TalentManager.checkUp(player,skill.getSid());
		if(check == 0){
			WindowLoadingManager.OpenLoading();
			ByteBuffer bb = new ByteBuffer();
			bb.writeByte(1);
			bb.writeShort(skill.getSid());
			ActionEvent ae = new ActionEvent(this,"upSkill");
			DataAccessHandler.instance.access(TcpManager.connect,1012,bb,ae);
		}
		else{
			button.enabled = true;
			Alert.show("@alert", "@skill up error" + check);
		}
	}
	
	//在魔法技能背包中没有该技能
	public  void buyUplevel(ChangeAttributeEffect skill)
	{
		// Looks up the skill's book item through its effect index in MAGIC_SIDS and asks for that
		// item's price. The skill travels in the event's temp slot, so the reply handler can
		// recover it.
		int index = TalentManager.getEffectIndex(skill.getSid());
		int magicSid = TalentManager.MAGIC_SIDS[index];
		ByteBuffer bb = new ByteBuffer();
		bb.writeByte(3);
		bb.writeShort( magicSid);
		ActionEvent ae = new ActionEvent(this,"singlePropPrice"); 
		ae.setTemp(skill);
		DataAccessHandler.instance.access(TcpManager.connect, 1015, bb, ae);
	}
	
	//购买升级的回调
	public void yesFun()
	{
		// The book count needed is MAGIC_NUMS at the skill's current level, minus the books
		// already owned, times price. For example, needing 5 while owning 2 at price 10 costs 30.
		// If checkDecrGold fails, the button is re-enabled and the shortfall is shown. Otherwise
		// the request carries the book sid, the missing count and the skill sid.
		int index = TalentManager.getEffectIndex(_currentSkill.getSid());
		int magicSid = TalentManager.MAGIC_SIDS[index];
		int totalNumber = TalentManager.MAGIC_NUMS[_currentSkill.getLevel()];
		int currentNumber = Player.self.getBundle().getPropCount(magicSid);
		int mycost = (totalNumber - currentNumber) * price;
		if(map.get(_currentSkill.getSid()) == null)
		{
			map.put(_currentSkill.getSid(),string.Empty);
		}
		
		if(!Player.self.checkDecrGold(mycost))
		{
			button.enabled = true;
			GoldLackKit.noGold("WindowMagicT10",(mycost - Player.self.getTolGold()).ToString());
			return;
		}
		else
		{
			ByteBuffer bb = new ByteBuffer();
			bb.writeByte(2);
			bb.writeShort(magicSid);
			bb.writeShort(totalNumber - currentNumber);
			bb.writeShort(_currentSkill.getSid());
			ActionEvent ae = new ActionEvent(this,"buySkillBookUp");
			DataAccessHandler.instance.access(TcpManager.connect, 1012,bb,ae);
		}
		
	}
	
	/// <summary>
	/// Routes each server reply by its action name, and every path ends in update at the bottom.
	/// </summary>
	public void action(ActionEvent actionEvent){
		string action = (string)actionEvent.action;
		
		if (action == "upSkill"){//升级返回
			// Re-enabled before the result is checked, so both success and failure free the
			// button.
			button.enabled = true;
			if (actionEvent.isOK()){
			
				WindowLoadingManager.CloseLoading();
				TalentManager.up(Player.self,_currentSkill.getSid());//单个升级
				update();
				// The detail panel takes the effect that the player's manor data holds for the
				// same sid instead of keeping its old reference.
				skillMore.skill = Player.self.getManorBases().getEffect(skillMore.skill.getSid());
				skillMore.update();
				Tips.show("@upSuccess");
			}else{//升级失败
				DataAccessException error = actionEvent.parameter as DataAccessException;
				Log.error("upSkill is error,message=" + error.Message, error);
				NetErrorManager.Instance.NetErrorPrograss(error);
			}
		}
		else if(action == "singlePropPrice")//购买升级返回单价
		{
			// Takes the skill back from the temp slot and recomputes the missing book count for
			// the confirmation text.
			ChangeAttributeEffect tempSkill = (ChangeAttributeEffect)actionEvent.getTemp();
			_currentSkill = tempSkill;
			int index = TalentManager.getEffectIndex(_currentSkill.getSid());
			int magicSid = TalentManager.MAGIC_SIDS[index];
			int totalNumber = TalentManager.MAGIC_NUMS[_currentSkill.getLevel()];
			//当前魔法技能背包里面的技能书
			int currentNumber = Player.self.getBundle().getPropCount(magicSid);
			if(actionEvent.isOK())
			{
				ByteBuffer bb = (ByteBuffer)actionEvent.parameter;
				price = bb.readInt();
				// The first purchase for this skill id asks for confirmation of the total cost,
				// and yesFun runs on OK. The button is re-enabled first, so cancelling leaves it
				// usable.
				if(map.get(_currentSkill.getSid()) == null)
				{
					button.enabled = true;
					Alert.show("@alert",Translator.trans("windowMagic_rune_buyNotice",((totalNumber - currentNumber) * price).ToString()),yesFun,"@ok","@cancle");

				}
				else
				{
					yesFun();
				}
				
			}
			else
			{
				button.enabled = true;
				DataAccessException de = actionEvent.parameter as DataAccessException;
				if(de.Message.Equals(DataAccessHandler.err2) || de.Message.Equals(DataAccessHandler.err3))
				{
					Alert.show("@error",de.Message);
				}
				else
				{
				}
			}
		}
		else if(action == "buySkillBookUp"){//购买升级的书之后并且升级返回
			button.enabled = true;
			if(actionEvent.isOK()){
				
				ByteBuffer bb = (ByteBuffer)actionEvent.parameter;
				// The reply starts with a state byte. Only state 0 is followed by two ints, total
				// gold and gift gold, which are read in that order after the local upgrade. States
				// 1 to 3 show an error tip.
				int state = bb.readUnsignedByte();
				if(state == 0)
				{
					TalentManager.up(Player.self,_currentSkill.getSid());//单个升级
					update();
					skillMore.skill = Player.self.getManorBases().getEffect(skillMore.skill.getSid());
					skillMore.update();
					Tips.show("@upSuccess");
					int tolGold = bb.readInt(); 	//金券
					int giftGold= bb.readInt(); 	//赠券
					Player.self.setGold(tolGold);	
					Player.self.setSystemGold(giftGold);
					
				}
				else if(state == 1)
				{
					Tips.show("@windowGoodsMoneyErrorTitle");
				}
				else if(state == 2)
				{
					Tips.show("@GoodsNotFound");
				}
				else if(state == 3)
				{
					Tips.show("@BackpackNotEnoughSpace");
				}
			}
			else{
				DataAccessException error = actionEvent.parameter as DataAccessException;
				Log.error("upSkill is error,message=" + error.Message, error);
				NetErrorManager.Instance.NetErrorPrograss(error);
			}
		}
		else if(action == "resetTalent"){
			if(actionEvent.isOK()){
				
				WindowLoadingManager.CloseLoading();
				ByteBuffer bb = actionEvent.parameter as ByteBuffer;
				// On a success byte of 0, the reply carries gold, system gold, the effect block
				// and the bundle block, read in this order. The success byte is then shown through
				// a tip key suffix.
				int success = bb.readUnsignedByte();
				if(success == 0)
				{
					Player.self.setGold(bb.readInt());
					Player.self.setSystemGold(bb.readInt());
					Player.self.getManorBases().bytesReadEffects(bb);
					Player.self.getBundle().bytesRead(bb);
					skillMore.reset();
				}
				Tips.show("@skill reset result" + success);
			}
			else
			{
				DataAccessException de = actionEvent.parameter as DataAccessException;
				NetErrorManager.Instance.NetErrorPrograss(de);
			}
		}
		// Runs after every reply, whatever its action name, so the rows always reflect the latest
		// player data.
		update();
	}
	
	/// <summary>
	/// Called from the reset confirmation; it returns without sending if no skill was stored.
	/// </summary>
	private void resetTalent()
	{
		if(_currentSkill == null)
		{
			return;
		}
		WindowLoadingManager.OpenLoading();
		ByteBuffer bb = new ByteBuffer();
		bb.writeByte(3);
		bb.writeShort(_currentSkill.getSid());
		ActionEvent ae = new ActionEvent(this,"resetTalent");
		DataAccessHandler.instance.access(TcpManager.connect, 1012,bb,ae);
		
	}
	
	/// <summary>
	/// The remaining change overloads do nothing; only change(source, type) reacts to events.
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
