/*
 * Shop entry panel with several fill modes. InitStoreBox takes ready display strings, InitShowBox
 * and InitShowBox1 fill from a Prop and a price, and initMeritorious switches the panel to an
 * exchange layout with a daily purchase limit. The prop and price go into this box's own
 * goodsMoney or meritorGoods object, which is attached as the button's data, so each call
 * overwrites the object the button hands on. The IconGrid receives the prop, and its sprite name,
 * when set, replaces the panel sprite.
 */
using UnityEngine;

/// <summary>
/// 商店商品图标显示面板.
/// </summary>
public class StoreBox : ItemBase
{
	public UISprite storeGoodsSprite;
	public UILabel storeGoodsName;
	public UILabel storeGoodsPrice;
	public UILabel storeGoodsDescription;
	public UILabel storeGoodsNum;
	
	public UILabel meritoriousLabel;
	public UISprite meritoriousFalse;
	public UILabel haveFlagsLabel;
	
	public UISprite bgSprite;

	public NGUI_buttonBase baseData;
	
	public GameObject iconGrid;

	public GoodsIDMoney goodsMoney = new GoodsIDMoney();
	public MeritoriousGoods meritorGoods = new MeritoriousGoods();

	public void InitStoreBox(string goodspriteName, string goodsName, string goodsPrice, string goodsDescription, string goodsNum, int bgType)
	{
		// A null sprite name keeps the current sprite.
		if(goodspriteName != null)
		{
			storeGoodsSprite.spriteName = goodspriteName;
		}
		storeGoodsName.text = goodsName;
		storeGoodsPrice.text = goodsPrice;
		storeGoodsDescription.text = goodsDescription;	
		storeGoodsNum.text = goodsNum;
		if(bgType == 0)
		{
			bgSprite.spriteName = "icon_bg_box_1";
		}
		else
		{
			bgSprite.spriteName = "icon_bg_box_2";
		}
	}

	public void initMeritorious(Prop receiveProp,int singleprice,int buyMax,int index)
	{
		// Switches labels and the button command to the exchange layout before the data is filled
		// in.
		setObjectshow();
		meritorGoods.goodsProp = receiveProp;
		meritorGoods.price = singleprice;
		meritorGoods.buyMax = buyMax;
		meritorGoods.index = index;
		baseData.data = meritorGoods;
		storeGoodsName.text = receiveProp.getName();
		meritoriousLabel.text = Translator.trans ("unioncitymsg2",singleprice.ToString());
		storeGoodsDescription.text = receiveProp.getDescribe();
		if(buyMax > 0)
		{
			// The player's exchange counts reset when the stored change time is not on the same
			// day as now, and the change time then moves to now.
			if(!DateKit.isInSameDay(Player.self.getChangeTime(), TimeKit.getSecondTime()))
			{
				Player.self.clearChangeNum();
				Player.self.setChangeTime(TimeKit.getSecondTime());
			}
			if(!storeGoodsNum.gameObject.activeSelf)
			{
				storeGoodsNum.gameObject.SetActive(true);
			}
			// Shows used over limit, such as 2/5 after two of five exchanges today.
			storeGoodsNum.text = Player.self.getChangeNumBySid(meritorGoods.goodsProp.getSid(),index) + "/" + buyMax;
		}
		else
		{
			haveFlagsLabel.gameObject.SetActive(false);
			storeGoodsNum.gameObject.SetActive(false);
		}
		iconGrid.GetComponent<IconGrid>().prop = receiveProp;
		if(iconGrid.GetComponent<IconGrid>().spriteName != null)
		{
			storeGoodsSprite.spriteName = iconGrid.GetComponent<IconGrid>().spriteName;
		}
		// Backgrounds alternate by index: even rows get the first box, odd rows the second.
		if(index %2 == 0)
		{
			bgSprite.spriteName = "icon_bg_box_1";
		}
		else
		{
			bgSprite.spriteName = "icon_bg_box_2";
		}
	}

	public void setObjectshow()
	{
		meritoriousLabel.gameObject.SetActive(true);
		meritoriousFalse.gameObject.SetActive(false);
		storeGoodsPrice.gameObject.SetActive(false);
		// Puts the exchange text on the button and routes its click to the merit exchange command.
		baseData.gameObject.GetComponentInChildren<UILabel>().text = "@unioncity10";
		haveFlagsLabel.text =  "@unioncity9";
		Log.info("baseData:");
		baseData.gameObject.GetComponent<NGUI_buttonBase>().enabled = true;
		baseData.gameObject.GetComponent<NGUI_buttonBase>().cmd = "CMD_WINDOW_MERITOR_EXCHANGE_BUTTON";
	}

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
	public void InitShowBox1(Prop receiveProp,int singleprice,int bgType)
	{
		goodsMoney.goodsProp = receiveProp;
		goodsMoney.price = singleprice;
		baseData.data = goodsMoney;
		iconGrid.GetComponent<IconGrid>().prop = receiveProp;
		// An owned prop shows the owned count and a use button; otherwise the count is 0 and the
		// button buys.
		if(Player.self.getBundle().getPropCount(receiveProp.getSid()) > 0)
		{
			storeGoodsNum.text = Player.self.getBundle().getPropCount(receiveProp.getSid()).ToString();
			baseData.cmd = "CMD_WINDOW_STOREAGE_USER_BUTTON";
			baseData.textLabel.text = "@OnlyUsed";
		}
		else
		{
			storeGoodsNum.text = "0";
			baseData.cmd = "CMD_WINDOW_STORE_BUY_BUTTON";
			baseData.textLabel.text = "@BuyUsed";
		}
		if(iconGrid.GetComponent<IconGrid>().spriteName!= null)
		{
			storeGoodsSprite.spriteName = iconGrid.GetComponent<IconGrid>().spriteName;
		}
		storeGoodsName.text = receiveProp.getName();
		storeGoodsPrice.text = singleprice.ToString();
		storeGoodsDescription.text = receiveProp.getDescribe();
	}

	public void InitShowBox(Prop receiveProp,int singleprice,int bgType)
	{
		goodsMoney.goodsProp = receiveProp;
		goodsMoney.price = singleprice;
		baseData.data = goodsMoney;
		iconGrid.GetComponent<IconGrid>().prop = receiveProp;
		storeGoodsSprite.spriteName = receiveProp.getStyle();
		if(bgType == 0)
		{
			bgSprite.spriteName = "icon_bg_box_1";
		}
		else
		{
			bgSprite.spriteName = "icon_bg_box_2";
		}
		storeGoodsName.text = receiveProp.getName();
		storeGoodsPrice.text = singleprice.ToString();
		storeGoodsDescription.text = receiveProp.getDescribe();
		// The count comes from the prop itself, not from the player's bundle.
		storeGoodsNum.text = receiveProp.getNums().ToString();
	}
}
/// <summary>
/// 商店商品ID价格.
/// </summary>
public class StoreGoodsIDMoney
{
	public int goodssId;
	public int goodsPrice;
}
