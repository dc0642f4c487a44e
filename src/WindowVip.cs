/*
 * Shows the VIP window. init registers this window with the scene, the manor and the player. It
 * then copies each level's strings from vipContentMessgae into the labels of the matching row
 * object. ShowVipMsg opens a loading overlay, shows the current level and requests the gold needed
 * for the next level on port 1021. The reply closes the overlay and fills needGoldNum. Button type
 * 3054 switches to the recharge window, and OnDestroy removes the manor and player listeners.
 */
using System;

using UnityEngine;

/**
 * Vip窗口
 */
public class WindowVip : NGUI_windowBase , ActionListener
{
	public UILabel 	 curvipValue;

	public UILabel 	 needGoldNum;
	
	private string updateVipNum;
	
	/// <summary>
	/// Ten slots match the ten rows of vipContentMessgae; a null slot is skipped by init.
	/// </summary>
	public GameObject[] VipMessageObjects = new GameObject[10] ;
	
	/// <summary>
	/// Each row has nine strings: the level, six text keys, a feature label and a level-cap label.
	/// init writes them to the first nine labels of that row's object in order.
	/// </summary>
	public static string[][] vipContentMessgae=new string[][]{ 
			new string[]{ "0", "@vip_v0_1", "@vip_v0_2" , "@vip_v0_3" , "@vip_v0_4" , "@vip_v0_5" , "@vip_v0_6", "身份标识", "等级上限@num"},
			new string[]{ "1", "@vip_v1_1", "@vip_v1_2" , "@vip_v1_3" , "@vip_v1_4" , "@vip_v1_5" , "@vip_v1_6", "", "等级上限@num"},
			new string[]{ "2", "@vip_v2_1", "@vip_v2_2" , "@vip_v2_3" , "@vip_v2_4" , "@vip_v2_5" , "@vip_v2_6", "排名刷新", "等级上限@num"},
			new string[]{ "3", "@vip_v3_1", "@vip_v3_2" , "@vip_v3_3" , "@vip_v3_4" , "@vip_v3_5" , "@vip_v3_6", "联盟积分双倍", "等级上限@num"},
			new string[]{ "4", "@vip_v4_1", "@vip_v4_2" , "@vip_v4_3" , "@vip_v4_4" , "@vip_v4_5" , "@vip_v4_6", "一键出兵", "等级上限@num"},
			new string[]{ "5", "@vip_v5_1", "@vip_v5_2" , "@vip_v5_3" , "@vip_v5_4" , "@vip_v5_5" , "@vip_v5_6", "战报发送", "等级上限@num"},
			new string[]{ "6", "@vip_v6_1", "@vip_v6_2" , "@vip_v6_3" , "@vip_v6_4" , "@vip_v6_5" , "@vip_v6_6", "鼓舞时间", "等级上限@num"},
			new string[]{ "7", "@vip_v7_1", "@vip_v7_2" , "@vip_v7_3" , "@vip_v7_4" , "@vip_v7_5" , "@vip_v7_6", "额外槽位", "等级上限@num"},
			new string[]{ "8", "@vip_v8_1", "@vip_v8_2" , "@vip_v8_3" , "@vip_v8_4" , "@vip_v8_5" , "@vip_v8_6", "跳过新手", "等级上限@num"},

			new string[]{ "9", "@vip_v9_1", "@vip_v9_2" , "@vip_v9_3" , "@vip_v9_4" , "@vip_v9_5" , "@vip_v9_6", "双倍建筑队列", "等级上限@num"},

		};

	private UILabel[] contentLabels;
	
	
	
	/// <summary>
	/// 初始化.
	/// </summary>
	public  override void init () {
		base.init ();
		SceneManager.instance.getScene().addListener(this);
		
		ManorBases manorBases = Player.self.getManorBases ();
		manorBases.getChangeListenerList ().addListener (this);
		Player.self.getChangeListenerList().addListener(this);
		
		for(int i=0;i<vipContentMessgae.Length;i++)
		{
			if(VipMessageObjects[i]!=null)
			{
				// contentLabels is taken again for each row, and label j gets string j, so each
				// row object needs at least nine UILabel children.
				contentLabels=VipMessageObjects[i].GetComponentsInChildren<UILabel>();
			}else{
				continue;
			}
			
			for(int j=0;j<vipContentMessgae[i].Length;j++){
				
				contentLabels[j].text=vipContentMessgae[i][j];
				
			}
		}
		ShowVipMsg ();
	}
	
	//VIP升级所需要的金币.
	private void  ShowVipMsg () {
		// The loading overlay is closed when the reply arrives.
		WindowLoadingManager.OpenLoading();
		curvipValue.text = Translator.trans("VipCurVipLabel" , Player.self.getVipLevel().ToString());
		// The next level is kept as a string for the reply text; level 3 stores "4".
		updateVipNum = (Player.self.getVipLevel()+1).ToString () ;
		ByteBuffer buffer = new ByteBuffer();
		// The request body is a single byte, 1.
		buffer.writeByte(1);
		ActionEvent actionEvent=new ActionEvent(this, "showVipUpdateNeedNum");
		DataAccessHandler.instance.access(TcpManager.connect, 1021, buffer, actionEvent);
	}
	/// <summary>
	/// 数据处理.
	/// </summary>
	/// <param name="actionEvent">Action event.</param>
	public  void action(ActionEvent actionEvent)
	{ 
		String res=(String )actionEvent.action;
		if (res == "showVipUpdateNeedNum") 
		{
			if(actionEvent.isOK()){
				WindowLoadingManager.CloseLoading();
				ByteBuffer bb = (ByteBuffer)actionEvent.parameter;
				// The reply body is one int, the gold needed to reach the next level.
				int resoult = bb.readInt();
				
				// Levels up to 8 show the cost to reach the next level; at level 9 or above,
				// VipRecharge1 is shown and the read value is not used.
				if(Player.self.getVipLevel()+1 <= 9)
				{
					needGoldNum.text = Translator.trans("VipRecharge" , resoult.ToString (),(updateVipNum));
				}else{
					needGoldNum.text = Translator.trans("VipRecharge1");
				}
			}else{
				DataAccessException e=actionEvent.parameter as DataAccessException;		
				// The loading overlay is closed on failure as well as success.
				WindowLoadingManager.CloseLoading();
				Log.error("Get user info error ,error="+e.Message, e);
				Alert.show("@error", e.Message);
			}
		}
	} 
	public override void change(System.Object source, int type)
	{
		base.change(source, type);
		if(type == 3054){ 
			WindowManager.openWindow("WindowRecharge");
			WindowManager.closeWindow(name, true);
		} 
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// These removals pair with the addListener calls made in init.
		Player.self.getManorBases().getChangeListenerList().removeListener(this);
		Player.self.getChangeListenerList().removeListener(this);
	}
}
