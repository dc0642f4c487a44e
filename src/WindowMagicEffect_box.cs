/*
 * Fills a row for an effect type the player has no active service for, showing a magic book's
 * name, description, price, icon and how many copies the player holds. With copies held, baseData
 * becomes a use button carrying the book. With none, it becomes a buy button, and buyButton's data
 * gets the sid string that PanelMagicEffect parses.
 */
using System;
using UnityEngine;

public class WindowMagicEffect_box : MonoBehaviour
{

	public IconGrid icon;
	public UILabel nameLabel;
	public UILabel desLabel;
	public NGUI_buttonBase buyButton;
	public UISprite sprite;
	public UILabel priceLabel;
	public UILabel storeGoodsNum;
	private MagicBook mMagicBookTemplate;

	public NGUI_buttonBase baseData;

	public void setData(MagicBook magicBookTemplate,int singlePrice){
		mMagicBookTemplate = magicBookTemplate;
		nameLabel.text = magicBookTemplate.getName();
		desLabel.text = magicBookTemplate.getDescribe();
		// The held count decides the button's command, its caption and which button carries the
		// data.
		if(Player.self.getBundle().getPropCount(magicBookTemplate.getSid()) > 0)
		{
			storeGoodsNum.text = Player.self.getBundle().getPropCount(mMagicBookTemplate.getSid()).ToString();
			baseData.cmd = "CMD_WINDOW_RESOURCESTATE_USER_BUTTON";
			baseData.gameObject.GetComponentInChildren<UILabel>().text = "@OnlyUsed";
			baseData.data = magicBookTemplate;
		}
		else{
			storeGoodsNum.text = "0";
			baseData.cmd = "CMD_WindowMagicEffect_BUY";
			baseData.gameObject.GetComponentInChildren<UILabel>().text = "@BuyUsed";
			buyButton.data = magicBookTemplate.getSid().ToString();
		}
		priceLabel.text = singlePrice.ToString();
		icon.spriteName = mMagicBookTemplate.getStyle();
	}
	
	public void Start()
	{
		//destory it's refrence it's Perent ui
		UIPanel panel = GetComponent<UIPanel>();
		UnityEngine.Object.Destroy(panel);
	}
	
	/// <summary>
	/// Chooses a text key by effect type, passing the duration in hours and the percentage
	/// truncated to an int; e.g. an increase of 0.255 gives "25". Types 6 to 8 pass fixed numbers,
	/// and any other type leaves the label as it is.
	/// </summary>
	private void SetDesLabel()
	{
		int index = mMagicBookTemplate.getIncrType();
		string value = ((int)(mMagicBookTemplate.getIncrPer() * 100)).ToString();
		string time = (Service.MAGIC_TIME/60/60).ToString();
			if(index == 5)
			{
				desLabel.text = Translator.trans("WindowResourceList0",time,value);
			}else if(index == 3){
				desLabel.text = Translator.trans("WindowResourceList1",time,value);
			}else if(index == 4){
				desLabel.text = Translator.trans("WindowResourceList2",time,value);
			}else if(index == 2){
				desLabel.text = Translator.trans("WindowResourceList3",time,value);
			}else if(index == 1){
				desLabel.text = Translator.trans("WindowResourceList4",time,value);
			}else if(index == 7)
			{
				desLabel.text = Translator.trans("WindowMagicDes5","12");
			}else if(index == 8)
			{
				desLabel.text = Translator.trans("WindowMagicDes6","12");
			}else if(index == 6)
			{
				desLabel.text = Translator.trans("WindowMagicDes7","4");
			}
	}
}
