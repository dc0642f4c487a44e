/*
 * Shows the player's name, level and exp progress, stamina (ginger), portrait and fight power, and
 * handles buying stamina. Purchases are counted per day: if the stored purchase time is not today,
 * the count goes back to 0. The count indexes GOLD_CONSUME10 for the next price. Event 2999
 * confirms into SureBuyGinger, which checks gold and the VIP cap and then sends request 1026. The
 * "ShowBuyGinger" reply sets the new stamina, deducts gold locally and raises the count.
 */
using System;
using UnityEngine;

public class RoleItem:MonoBehaviour,IView,ActionListener,ChangeListener
{
	public UILabel nameLable;
	public UILabel levelLabel;
	public UILabel fightEffectivenessLabel;
	public UISlider vigorSlider;
	public UISlider levelSlider;
	public UISprite headSprite;
	public UILabel levelPercentLabel;
	public UILabel vigorPercentLabel;
    
    
    public void update()
    {
		Player player = Player.self;
		nameLable.text = player.getName();
		levelLabel.text = "LV." + player.getLevel();
		// Multiplying by 1.0f makes the division floating-point. For example, 300 exp toward a
		// LEVEL_EXPS entry of 1200 gives 0.25, which is shown with PERCENT_FORMAT. The level must
		// be at least 1 for the index.
		float levelPercent = player.getExp()*1.0f/1.0f/Player.LEVEL_EXPS[player.getLevel()-1];
		// For example, 60 of 120 stamina fills the slider to 0.5, while the label shows the raw
		// "60/120".
		float vigorPercent = player.getGinger()*1.0f/1.0f/player.getMaxGinger();
        levelPercentLabel.text = levelPercent.ToString(StringKit.PERCENT_FORMAT);
		vigorPercentLabel.text = player.getGinger() + "/" + player.getMaxGinger();
		vigorSlider.sliderValue = vigorPercent;
		levelSlider.sliderValue = levelPercent;
		headSprite.spriteName = Player.self.getHeadName();
		fightEffectivenessLabel.text = StringKit.intToThousand(Player.self.getManorBases().getFightPower());

	}
	
	/// <summary>
	/// OK callback of the event 3003 confirmation; it opens the recharge window.
	/// </summary>
	public void buyVigor(){
		WindowManager.openWindow("WindowRecharge");
	}

	public void change(object source, int type){
		
		if(type == 3003)//买体力
		{
			// Only the count is reset here; the stored purchase time is left as it is.
			int gingerTimes = Player.self.getGingerTime();
			if(!DateKit.isInSameDay(gingerTimes,TimeKit.getSecondTime ()))
			{
				Player.self.setGingerCount(0);
			}
			// Once the count reaches the table length, the day's limit is reached. For example,
			// with 5 prices and a count of 5, no further purchase is offered.
			int index = Player.self.getGingerCount();
			if(index >= GoldConsumeKit.GOLD_CONSUME10.Length)
			{
				Alert.show("@alert",Translator.trans("Window Player buy vigor error1",GoldConsumeKit.GOLD_CONSUME10.ToString()));
			}
			else
			{
				Alert.show("@alert",Translator.trans("buyVigorDesc",GoldConsumeKit.GOLD_CONSUME10[index].ToString()),new Alert.YesFun(buyVigor));
			}
		}
		else if(type == 2999){
			//增加购买次数的监听
			int gingerTimes = Player.self.getGingerTime();
			// Resets both the count and the stored time when the last purchase was on another day,
			// so later checks compare against today.
			if(!DateKit.isInSameDay(gingerTimes,TimeKit.getSecondTime ()))
			{
				Player.self.setGingerCount(0);
				Player.self.setGingerTime(TimeKit.getSecondTime ());
			}
			int index = Player.self.getGingerCount();
			// A count past the end of GOLD_CONSUME10 means today's limit is reached.
			if(index >= GoldConsumeKit.GOLD_CONSUME10.Length)
			{
				Tips.show("@WindowGingerExceededNumber");
				return;
			}
			// The confirmation shows the price for the next purchase, and SureBuyGinger runs on
			// OK.
			Alert.show("@WindowGingerTitle",Translator.trans("buyVigorDesc",GoldConsumeKit.GOLD_CONSUME10[index].ToString()),SureBuyGinger,"@ok","@cancle");
		}
		
	}
	
	
	private void RechargFunction()
	{
		WindowManager.openWindow("WindowRecharge");
	}
	
	/// <summary>
	/// The count is read before the day check. On the same day, too little gold prompts a recharge
	/// with the shortfall, for example a cost of 50 with 20 gold shows 30. A count at the VIP cap
	/// shows the limit tip. If the stored day has passed, the count and time are reset and the
	/// request is sent without the gold or cap checks.
	/// </summary>
	public void SureBuyGinger()
	{
		//通过次数来判断须要元宝数量
		int gingerCount = Player.self.getGingerCount();
		if(DateKit.isInSameDay(TimeKit.getSecondTime(), Player.self.getGingerTime()))
		{
			if(Player.self.getGold() < GoldConsumeKit.GOLD_CONSUME10[gingerCount])
			{
				string need = (GoldConsumeKit.GOLD_CONSUME10[gingerCount] - Player.self.getGold()).ToString();
				Alert.show("@windowGoodsMoneyErrorTitle",Translator.trans("BuildUpError1_1",need),RechargFunction,"@windowGoRecharge","@cancle");
				return;
			}
			// The VIP cap for the player's level can stop purchases before the price table runs
			// out.
			if(Player.self.getGingerCount() < VipFunction.getMaxCount(VipFunction.maxCountType_ginger, Player.self.getVipLevel()))
			{
				WindowLoadingManager.OpenLoading();
				ByteBuffer bb1 = new ByteBuffer();
				bb1.writeByte(1);
				ActionEvent ae = new ActionEvent(this,"ShowBuyGinger");
				DataAccessHandler.instance.access(TcpManager.connect,1026,bb1,ae);
			}
			else
			{
				Tips.show("@WindowGingerExceededNumber");
			}
		}
		else
		{
			//当小于时间的时候重新初始化:
			WindowLoadingManager.OpenLoading();
			Player.self.setGingerCount(0);
			Player.self.setGingerTime(TimeKit.getSecondTime ());
			ByteBuffer bb1 = new ByteBuffer();
			bb1.writeByte(1);
			ActionEvent ae = new ActionEvent(this,"ShowBuyGinger");
			DataAccessHandler.instance.access(TcpManager.connect,1026,bb1,ae);
		}

	}
	
	public void action(ActionEvent actionEvent){
		string action = (string)actionEvent.action;
		
		if (action == "ShowBuyGinger"){
			if(actionEvent.isOK()){
				WindowLoadingManager.CloseLoading();
				ByteBuffer bb = (ByteBuffer)actionEvent.parameter;
				// The reply starts with a result byte. Only 0 is followed by a short holding the
				// new stamina value; 1 and 2 show error tips.
				int type = bb.readByte();
				if(type == 0)
				{
					short vigross = bb.readShort();
					int vignum = (int)vigross;
					Player.self.setGinger(vignum);			
					
					string showmessage = Translator.trans("WindowPopBuySuccessTitle") + Translator.trans("WindowPopBuyGingerSuccess",vignum.ToString());
					
					Tips.show(showmessage);
					//监听去扣除
					int count = Player.self.getGingerCount();
					// Gold is deducted with the count from before the increment, which matches the
					// price shown in the confirmation. Swapping these two lines would charge the
					// next tier's price.
					Player.self.decrGold(GoldConsumeKit.GOLD_CONSUME10[count]);
					Player.self.incrGingerCount();
				}
				else if(type == 1)
				{
					Tips.show("@Curing soldier failed1");
				}
				else if(type == 2)
				{
					Tips.show("@WindowGingerExceededNumber");	
				}
			}
			else
			{
				DataAccessException de = actionEvent.parameter as DataAccessException; 
				NetErrorManager.Instance.NetErrorPrograss(de);
			}
		}
	}	
	
	/// <summary>
	/// Tears down the TCP connection and login state, logs in again, and force-closes the loading
	/// window.
	/// </summary>
	[Obsolete("method is deprecated, please use NetErrorManager.Instance.NetErrorPrograss.")]
	private void TimeOutFun()
	{	
		TcpManager.instance.Dispose();
		LoginManager.instance.dispose();
		LoginManager.instance.reLogin();
		WindowManager.closeWindow("WindowLoading", true);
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
