/*
 * Builds a table of magic-effect rows, one per entry in INCRTYPES, and runs the purchase of a
 * magic book. RefreashContent stores prices keyed by book sid, then rebuilds the rows: a buy row
 * when the player has no active service of that type, and a countdown row otherwise. A 2009 change
 * event from a buy button records the sid in mbSid and shows a price prompt whose Yes runs BuyYes.
 * BuyYes sends the request, and its reply arrives in action, which updates gold, applies the book
 * and calls RefreashContent again.
 */
using System;
using System.Collections;
using UnityEngine;

public class PanelMagicEffect : MonoBehaviour, ActionListener
{
	public UITable panelRoot;
	private WindowResourceList window;
	/// <summary>
	/// Effect types to show, in row order. While it is null, RefreashContent clears the table and
	/// builds nothing.
	/// </summary>
	public static int[] INCRTYPES;

	public static int[] singlePrice = new int[12];
	/// <summary>
	/// Sid picked by the last 2009 change event. BuyYes reads it, so change must run first.
	/// </summary>
	private int mbSid;

	/// <summary>
	/// Maps book sid to price as boxed ints. change and BuyYes unbox it, so RefreashContent must
	/// already have filled the sid.
	/// </summary>
	private Hashtable  magicPrices = new Hashtable();

	public void init(WindowResourceList win)
	{
		window = win;
	}
	public void change(object source, int type)
	{
		if(type == 2009)
		{
			NGUI_buttonBase obj = source as NGUI_buttonBase;
			String temp = obj.data as String;
			mbSid = int.Parse(temp);
			Alert.show("@alert",Translator.trans("WindowResourceList6",((int)magicPrices[mbSid]).ToString()),new Alert.YesFun(BuyYes),Translator.trans("ok"), Translator.trans("WindowResourceList7"));
		}
		else if(type == 4025){

			Prop temp;
			NGUI_buttonBase nb = source as NGUI_buttonBase;
			temp = (Prop)nb.data;
			// Looks the prop up again by sid, so the dialog gets the instance held in the player's
			// bundle rather than the one stored on the button.
			temp = Player.self.getBundle().getPropBySid(temp.getSid());
			WindowGoodsDialog window = (WindowGoodsDialog)WindowManager.openWindow("player/WindowGoodsDialog");
			window.SetDataResourceState(temp,1,this);
		}

	}
	public void action(ActionEvent actionEvent)
	{
		// Closes the loading window for every reply, before the action name is checked.
		WindowManager.closeWindow("WindowLoading");
		string action = (string)actionEvent.action;
		if(action == "buyMagicBook")
		{
			if(actionEvent.isOK())
			{
				MagicBook magic = (MagicBook) actionEvent.getTemp();
				// The reply is read in a fixed order: an unsigned status byte, then two ints for
				// cash and silver coin.
				ByteBuffer ex = (ByteBuffer) actionEvent.parameter;
				int resultStatus = ex.readUnsignedByte();
				int cashValue = ex.readInt();
				int silverCoin = ex.readInt();
				// Balances are applied before the status is checked, so every reply with isOK
				// updates them.
				Player.self.setGold(cashValue);
				Player.self.setSystemGold(silverCoin);
				if(resultStatus == 0)
				{
					magic.use( Player.self, magic.getNums());
					// Passing the stored static array redraws the rows with the last known prices.
					RefreashContent(singlePrice);
					Tips.show("@WindowResourceList6_1");
					WindowUI windowUI = (WindowUI)WindowManager.getWindow("WindowUI");
					if(windowUI != null)
					{
						windowUI.queue.updateResourlistMsg();
					}
				}
				else if(resultStatus == 1)
				{
					Tips.show("@windowGoodsMoneyErrorTitle");
				}
				else if(resultStatus == 2)
				{
					Tips.show("@GoodsNotFound");
				}
				else if(resultStatus == 3)
				{
					Tips.show("@windowUseGoodsFail");
				}
			}
			else
			{
				Tips.show(Translator.trans("upFailure"));
			}
		}
	}
	private void RechargFunction()
	{
		WindowManager.openWindow ("WindowRecharge");
	}
	public void BuyYes()
	{
		int buyNum = -1;

		// Example: a price of 50 with gold of 30 gives a shortfall of 20 in the recharge prompt,
		// whose Yes opens the recharge window.
		if(Player.self.getGold() < (int)magicPrices[mbSid])
		{
			string ex = ((int)magicPrices[mbSid] - Player.self.getGold()).ToString();

			Alert.show ("@windowGoodsMoneyErrorTitle",Translator.trans ("BuildUpError1_1",ex),new Alert.YesFun (RechargFunction),"@windowGoRecharge","@cancle");

			return;
		}

		Prop temp = (Prop)Prop.factory.newSample(mbSid);
		temp.init(Player.self);
		temp.setNums(1);
		// Checks use on a fresh sample with a count of 1 before any request is sent; a non-zero
		// status stops here.
		int status = temp.checkUse(Player.self, 1);
		if(status != 0)
		{
			Tips.show("@windowUseGoodsFail");
			return;
		}
		// Request body: a byte 4, the sid as a short, then a short 1. The sample prop rides on the
		// event so action can use it once the reply comes.
		ByteBuffer ex2 = new ByteBuffer();
		ex2.writeByte(4);
		ex2.writeShort(mbSid);
		ex2.writeShort(1);
		ActionEvent actionEvent = new ActionEvent(this,"buyMagicBook");
		actionEvent.setTemp(temp);
		DataAccessHandler.instance.access(TcpManager.connect,1015,ex2,actionEvent); 
	}
	public void RefreashContent(int[] singlePrices)
	{
		for (int i = 0; i < singlePrices.Length; i++) {
			if(singlePrices[i]!=0){
				// Slot 11 is stored under 5013 rather than 5012, while slot 0 gives 5001 and slot
				// 10 gives 5011. Zero entries are skipped and keep their old price.
				if(i == 11){
					magicPrices[5001+i+1] = singlePrices[i];
				}else{
					magicPrices[5001+i] = singlePrices[i];
				}
				singlePrice[i] = singlePrices[i];
			}
		}
		Transform[] transforms =  TransformKit.getChilds(panelRoot.transform);
		foreach(Transform t in transforms)
		{
			// DestroyImmediate removes the old rows at once, so the reposition at the end lays out
			// only the new ones.
			GameObject.DestroyImmediate(t.gameObject);
		}
		int index = 0;
		int showIndex = 0;
		Player player = Player.self;
		if(INCRTYPES == null)
		{
			return;
		}
		for (int i = 0; i < INCRTYPES.Length; i++) {
			Service service = player.getManorBases().getTypeService(INCRTYPES[i]);
			MonoBehaviour bh = null;
			string name=string.Empty;
			int[] sids =  Altar.RESOURCE_SIDS;
			if(service == null)
			{
				WindowMagicEffect_box preLic = ResourceManager.instance.creatGameObject("scenes/windows/magicEffect/WindowMagicEffect_box").GetComponent<WindowMagicEffect_box>();
				bh = preLic;
				
				index++;
				// Zero-padded index, e.g. 3 becomes "000003", so names sort in the same order as
				// i.
				name = i.ToString("D6");
				MagicBook magicBook = null;
				// Takes the first resource book whose effect type matches. With no match, the row
				// is left unfilled.
				for (int x = 0; x < sids.Length; x++) {
					MagicBook mp = (MagicBook)Prop.factory.newSample(sids[x]);
					if(mp.getIncrType() == INCRTYPES[i])
					{
						magicBook = mp;
						break;
					}
				}
				if(magicBook != null)
				{
					preLic.setData(magicBook,singlePrices[i]);
				}

			}
			else
			{
				WindowMagicEffect_box1 preLic = ResourceManager.instance.creatGameObject("scenes/windows/magicEffect/WindowMagicEffect_box1").GetComponent<WindowMagicEffect_box1>();
				bh = preLic;
				
				index++;
				name = i.ToString("D6");
				
					preLic.setData(service,this);
	
			}
			bh.name = name;
			bh.transform.parent = panelRoot.transform;
			bh.transform.localPosition = new Vector3(0,0,-5);
			bh.transform.localScale = new Vector3(1,1,1);
		}
		panelRoot.repositionNow = true;
	}
}
