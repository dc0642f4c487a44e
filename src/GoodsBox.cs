/*
 * Row widget for one item in the player's goods list. initBox fills the labels from a Prop and
 * keeps its bundle index and owning WindowGoods, and the use button then routes by the prop's use
 * type. Use type 0 opens a goods dialog, and other types open a matching window, some only when an
 * altar build exists. One use type goes through a confirmation alert, a server request and the
 * action callback, which applies the returned coordinates, consumes one item and refreshes the
 * open windows.
 */
using System;
using UnityEngine;

public class GoodsBox : ItemBase ,ActionListener
{
	public UIEventListener useListener;
	public UILabel nameLabel;
	public UILabel desLabel;
	public UILabel countLabel;
	public UILabel priceLabel;
	public UISprite bgSprite;
	public IconGrid icon;
	private Prop prop;
	private int index;
	private WindowGoods window;
	
	/// <summary>
	/// bgType 0 picks the first box background; any other value picks the second.
	/// </summary>
	public void SetBackSprite(int bgType)
	{
		if(bgType == 0)
		{
			bgSprite.spriteName = "icon_bg_box_1";
		}
		else
		{
			bgSprite.spriteName = "icon_bg_box_2";
		}
	}
	/// <summary>
	/// Same as the four-argument overload, except that a false istrue hides the use button. One
	/// overload must run before a click, since the click handler reads prop, index and window.
	/// </summary>
	public void initBox(Prop p,int index,WindowGoods win,bool istrue,int bgType)
	{
		useListener.onClick = UseGoodsButtonClick;
		prop = p;
		this.index = index;
		window = win;
		nameLabel.text = prop.getName();
		desLabel.text = prop.getDescribe();
		countLabel.text = prop.getNums().ToString();
		// Shows the per-unit price as the total sale price divided by the count, rounded; a prop
		// with sale price 50 and count 5 shows 10.
		priceLabel.text = Mathf.RoundToInt(prop.getSalePrice()/prop.getNums()).ToString();
		if(bgType == 0)
		{
			bgSprite.spriteName = "icon_bg_box_1";
		}
		else
		{
			bgSprite.spriteName = "icon_bg_box_2";
		}
		icon.spriteName = p.getStyle ();
		if(!istrue)
		{
			useListener.gameObject.SetActive(false);
		}
	}
	
	public void initBox(Prop p,int index,WindowGoods win,int bgType)
	{
		useListener.onClick = UseGoodsButtonClick;
		prop = p;
		this.index = index;
		window = win;
		nameLabel.text = prop.getName();
		desLabel.text = prop.getDescribe();
		countLabel.text = prop.getNums().ToString();
		priceLabel.text = Mathf.RoundToInt(prop.getSalePrice()/prop.getNums()).ToString();
		if(bgType == 0)
		{
			bgSprite.spriteName = "icon_bg_box_1";
		}
		else
		{
			bgSprite.spriteName = "icon_bg_box_2";
		}
		icon.spriteName = p.getStyle ();
	}
	
	public void UseGoodsButtonClick(GameObject go)
	{
		// Any nonzero use type goes straight to its target window instead of the dialog.
		if(prop.getUseType() != 0)
		{
			openUseWindow(prop.getUseType());
			return;
		}
		WindowGoodsDialog dialog = WindowManager.openWindow("player/WindowGoodsDialog") as WindowGoodsDialog;
		dialog.SetData (prop,index,window);
	}
	
	private void openUseWindow(int type)
	{
		if(type == Prop.COMMANDER)
		{
			WindowPlayer playerWindow = WindowManager.openWindow("WindowPlayer",window) as WindowPlayer;
		}
		else if(type == Prop.MAGICBOOK)
		{
			WindowPlayer palyerWindow = WindowManager.openWindow("WindowPlayer", window) as WindowPlayer;
			(palyerWindow as WindowPlayer).ClickCenter();
		}
		else if(type == Prop.WRITEBOOK)
		{
			// Writing books need an altar: with none built only a tip appears, otherwise the magic
			// window opens on the first altar and its second button is pressed.
			object[] builds = Player.self.getManorBases().getBuilds(Build.ALTAR).getArray();
			if(builds == null|| builds.Length<=0)
			{
				Tips.show("@windowMagicNeedCreate");
			}
			else
			{
				WindowMagic magicWindow = WindowManager.openWindow("WindowMagic",window) as WindowMagic;
				magicWindow.setMode(builds[0] as Build);
				(magicWindow as WindowMagic).clickButton2();
			}
		}
		//红石
		else if(type == Prop.REDSTONE)
		{
			// The four stone branches share this altar check and open the towers window on groups
			// 0 to 3, in branch order.
			object[] builds = Player.self.getManorBases().getBuilds(Build.ALTAR).getArray();
			if(builds == null|| builds.Length<=0)
			{
				Tips.show("@windowMagicNeedCreate");
			}
			else
			{
				WindowMagicTowers magicWindow = WindowManager.openWindow("WindowMagicTowers",window) as WindowMagicTowers;
				magicWindow.onClickGroup(0);
			}
		}
		//绿石
		else if(type == Prop.GREENSTONE)
		{
			object[] builds = Player.self.getManorBases().getBuilds(Build.ALTAR).getArray();
			if(builds == null|| builds.Length<=0)
			{
				Tips.show("@windowMagicNeedCreate");
			}
			else
			{
				WindowMagicTowers magicWindow = WindowManager.openWindow("WindowMagicTowers", window) as WindowMagicTowers;
				magicWindow.onClickGroup(1);
			}
		}
		//云石
		else if(type == Prop.BLUESTONE)
		{
			object[] builds = Player.self.getManorBases().getBuilds(Build.ALTAR).getArray();
			if(builds == null|| builds.Length<=0)
			{
				Tips.show("@windowMagicNeedCreate");
			}
			else
			{
				WindowMagicTowers magicWindow = WindowManager.openWindow("WindowMagicTowers", window) as WindowMagicTowers;
				magicWindow.onClickGroup(2);
			}
		}
		//橙石
		else if(type == Prop.ORANGESTORE)
		{
			object[] builds = Player.self.getManorBases().getBuilds(Build.ALTAR).getArray();
			if(builds == null|| builds.Length<=0)
			{
				Tips.show("@windowMagicNeedCreate");
			}
			else
			{
				WindowMagicTowers magicWindow = WindowManager.openWindow("WindowMagicTowers", window) as WindowMagicTowers;
				magicWindow.onClickGroup(3);
			}
		}
		else if(type == Prop.SUIJIZUOBIAO)
		{
			// Nothing is sent until the player confirms; the ok callback is suiJiQianCheng.
			Alert.show ("@WindowGoodsDialog_title",Translator.trans("use suiJiQianCheng des"),suiJiQianCheng,"@ok","@cancle");
		}
		else if(type == Prop.ZHIDINGZUOBIAO)
		{
		}

	}
	
	public void suiJiQianCheng()
	{
		// Checks locally that one unit can be used before asking the server; a nonzero result
		// stops here with a failure tip and no loading screen.
		int info = prop.checkUse (Player.self, 1);
		if (info != 0) {
			Tips.show ("@windowUseGoodsFail");
			return;
		}	
		WindowLoadingManager.OpenLoading();
		// Request layout: one byte PROP_USE, then shorts for the prop sid, the bundle index and
		// the quantity 1. The reply returns to action under the name moveSuiJi, because this box
		// is the event's listener.
		ByteBuffer data = new ByteBuffer();
		data.writeByte(PropChannelDef.PROP_USE);
		data.writeShort(prop.getSid());		
		data.writeShort(index);
		data.writeShort(1);
		ActionEvent e = new ActionEvent(this, "moveSuiJi");
		DataAccessHandler.instance.access(TcpManager.connect, 1013, data, e);
	}
	
	public void action (ActionEvent actionEvent) {
		string action = (String)actionEvent.action;
		// Loading is closed whenever the reply arrives.
		if (action == "moveSuiJi") {
			WindowLoadingManager.CloseLoading();
			if (!actionEvent.isOK()) {
				return;
			}
			ByteBuffer bb = actionEvent.parameter as ByteBuffer;
			// The reply carries X then Y as two ints, so the reads must stay in this order.
			Player.self.getManorBases().setX(bb.readInt());
			Player.self.getManorBases().setY(bb.readInt());
			// The item is consumed locally only after the server accepts: one unit from the slot
			// at index.
			prop.use(Player.self,1);
			Player.self.getBundle().decrPropByIndex(prop.getSid(), index, 1);
			if (window != null) {
				window.RefreashPackBox();
			}
			// An open world view reloads its data so it shows the new position.
			if(WindowManager.getWindow("WindowWorldBackGround")!=null){
				WindowWorldBackGround worldWindow=WindowManager.getWindow("WindowWorldBackGround")as WindowWorldBackGround;
				worldWindow.requestData();
			}
		}
	}
}
