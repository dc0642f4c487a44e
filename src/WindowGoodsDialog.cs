/*
 * A dialog for one inventory prop that lets the player pick a quantity and then sell or use it. A
 * SetData method loads the prop and its caller. The minus, plus and max buttons and the text input
 * keep curNum between minNum and maxNum, and the slider also sets it. Sell and use send message
 * 1013, and the reply comes back through action, which on success updates money or the bundle.
 * action then refreshes whichever caller was set and closes the dialog through its close button.
 */
using UnityEngine;
using System.Collections;
using System;

public class WindowGoodsDialog : NGUI_windowBase,ActionListener {
		
	public WindowCloseButton		closeButton;
	
	public UISprite 				sIco;
	public UILabel 					Name;
	public UILabel 					sName;
	public UILabel 					sLv;
	public UILabel 					sNumMoney;
	
	public UISlider 				sNumSlider;
	
	public UIInput					input;
	
	public UIEventListener			reduceButtonLis;
	public UIEventListener			addButtonLis; 
	public UIEventListener			maxButtonLis;
	
	public UIEventListener			saleButtonLis;
	public UIEventListener			saleButtonList1;
	public UIEventListener			useButtonLis;
	
	public GameObject 				canUseRoot;
	public GameObject				canNotUserRoot;
	
	private Prop 					prop;
	/// <summary>
	/// Bundle slot sent with a use request. The resource variants look it up by sid instead of
	/// taking the argument.
	/// </summary>
	private int 					index;
	/// <summary>
	/// Lower bound for curNum. maxNum is the available count set by the SetData methods.
	/// </summary>
	private int 					minNum = 1;
	private int 					maxNum;
	private int 					curNum;
	
	private WindowGoods 			window;
	
	// 资源领取副本传过来的值
	private ResourceMore 			resourceMore;
	private PanelMagicEffect		panelMagicEffect;
	/// <summary>
	/// Set once the input gains focus, so that Update submits the text when focus is lost.
	/// </summary>
	private bool                    isSelect=false;
	
	/// <summary>
	/// Maps curNum onto 0..1: min 1, max 5 and cur 3 give 0.5. When min equals max the slider is
	/// pinned at 1 instead of dividing by zero.
	/// </summary>
	void setSliderValue()
	{
		if((maxNum - minNum) != 0)
		{
			sNumSlider.sliderValue = (float)(curNum - 	 minNum) / (float)(maxNum - minNum);
		}
		else
		{
			sNumSlider.sliderValue = 1.0f;
		}
	}
	
	/// <summary>
	/// Loads a prop from the goods window, using the prop's own count as the maximum. The window is
	/// refreshed after every sale or use reply.
	/// </summary>
	public void SetData(Prop p,int index,WindowGoods win)
	{
		this.prop = p;
		this.index = index;
		window = win;
		Name.text = this.prop.getName ();
		sName.text = this.prop.getNums ().ToString();
		sIco.spriteName = p.getStyle ();
		sLv.text = Mathf.RoundToInt(this.prop.getSaleOriPrice()).ToString();
		maxNum = this.prop.getNums ();		
		curNum = 1;
		input.text = curNum.ToString();
		sNumMoney.text = this.prop.getSalePrice().ToString();
		// Clamps the starting count and replaces the sale-price text with getSaleOriPrice times
		// curNum. With maxNum 0, curNum still ends at 1, because the minNum test comes first.
		OnSubmit(input.text);
		
		// 能否使用
		if (!this.prop.canUse())
		{
			canUseRoot.SetActive(false);
			canNotUserRoot.SetActive(true);
		}
		else
		{
			canUseRoot.SetActive(true);
			canNotUserRoot.SetActive(false);
		}
	}
	
	/// <summary>
	/// Variant for the magic-effect panel. The slot and count come from the player's bundle by sid,
	/// so the index argument is not used. When the prop is usable, the sell button is hidden and
	/// the use button moved to x -5.2.
	/// </summary>
	public void SetDataResourceState(Prop p, int index, PanelMagicEffect magicEffect)
	{
		this.prop = p;
		panelMagicEffect = magicEffect;
		this.index = Player.self.getBundle().getPropIndex(p.getSid());
		Name.text = this.prop.getName ();
		sName.text = Player.self.getBundle().getPropCount(p.getSid()).ToString();
		sIco.spriteName = p.getStyle ();
		sLv.text = Mathf.RoundToInt(this.prop.getSaleOriPrice()).ToString();
		maxNum = Player.self.getBundle().getPropCount(p.getSid());		
		curNum = 1;
		input.text = curNum.ToString();
		sNumMoney.text = this.prop.getSalePrice().ToString();
		OnSubmit(input.text);
		
		// 能否使用
		if (!this.prop.canUse())
		{
			canUseRoot.SetActive(false);
			canNotUserRoot.SetActive(true);
		}
		else
		{
			canUseRoot.SetActive(true);
			canNotUserRoot.SetActive(false);
			
			// 资源领取中使用道具直接删除 出售按钮位置改变
			saleButtonLis.gameObject.SetActive(false);
			useButtonLis.transform.localPosition = new Vector3(-5.2f, useButtonLis.transform.localPosition.y, useButtonLis.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Same as the panel variant, but for a ResourceMore caller, which action updates after a use
	/// reply.
	/// </summary>
	public void SetDataResource(Prop p, int index, ResourceMore resMore)
	{
		this.prop = p;
		resourceMore = resMore;
		this.index = Player.self.getBundle().getPropIndex(p.getSid());
		Name.text = this.prop.getName ();
		sName.text = Player.self.getBundle().getPropCount(p.getSid()).ToString();
		sIco.spriteName = p.getStyle ();
		sLv.text = Mathf.RoundToInt(this.prop.getSaleOriPrice()).ToString();
		maxNum = Player.self.getBundle().getPropCount(p.getSid());		
		curNum = 1;
		input.text = curNum.ToString();
		sNumMoney.text = this.prop.getSalePrice().ToString();
		OnSubmit(input.text);
		
		// 能否使用
		if (!this.prop.canUse())
		{
			canUseRoot.SetActive(false);
			canNotUserRoot.SetActive(true);
		}
		else
		{
			canUseRoot.SetActive(true);
			canNotUserRoot.SetActive(false);
			
			// 资源领取中使用道具直接删除 出售按钮位置改变
			saleButtonLis.gameObject.SetActive(false);
			useButtonLis.transform.localPosition = new Vector3(-5.2f, useButtonLis.transform.localPosition.y, useButtonLis.transform.localPosition.z);
		}
	}
	
	public override void init ()
	{
		
		base.init ();
		
	}
	
	
	/// <summary>
	/// Polls focus every frame. After the input has been selected and then loses focus, its text is
	/// submitted, and OnSubmit clears isSelect so the text is submitted only once.
	/// </summary>
	public void Update()
	{
		if (isSelect == false && input.selected == true)
		{
			isSelect = true;
		}
		if(isSelect == true && input.selected == false)
		{
			OnSubmit(input.text);
		}
	}
	/// <summary>
	/// Wires the input and buttons. Both sale listeners share OnSaleButton.
	/// </summary>
	protected override void begin ()
	{
		
		base.begin ();

		input.onSubmit = OnSubmit;
		
		reduceButtonLis.onClick = OnReduceButton;
		addButtonLis.onClick = OnAddButton;
		maxButtonLis.onClick = OnMaxButton;
	
		saleButtonLis.onClick = OnSaleButton;
		saleButtonList1.onClick = OnSaleButton;
		useButtonLis.onClick = OnUseButton;
	}
	
	/// <summary>
	/// Decrements, clamps to minNum, then shows price and slider for the new count.
	/// </summary>
	public void OnReduceButton(GameObject go)
	{
		
		curNum = Mathf.Max(minNum , --curNum);
				
		input.text = curNum.ToString();		
		
		sNumMoney.text = (prop.getSaleOriPrice() * curNum).ToString();		
		
		setSliderValue();
		
	}
	
	/// <summary>
	/// Increments and clamps to maxNum. From 5 with max 5 it stays at 5.
	/// </summary>
	public void OnAddButton(GameObject go)
	{
		
		curNum = Mathf.Min(maxNum , ++curNum);
		
		input.text = curNum.ToString();
		
		sNumMoney.text = (prop.getSaleOriPrice() * curNum).ToString();
		
		setSliderValue();
	}
	
	public void OnMaxButton(GameObject go)
	{
		curNum = maxNum ;		
		input.text = curNum.ToString();		
		sNumMoney.text = (prop.getSaleOriPrice() * curNum).ToString();		
		setSliderValue();
	}
	
	/// <summary>
	/// Opens the loading screen and sends PROP_SALE with the sid and count as shorts. The reply
	/// arrives in action as "saleProp".
	/// </summary>
	public void OnSaleButton(GameObject go)
	{
		WindowLoadingManager.OpenLoading ();
		
	    ByteBuffer bytes = new ByteBuffer();

        bytes.writeByte(PropChannelDef.PROP_SALE);
        bytes.writeShort(prop.getSid());
        bytes.writeShort(curNum);
		
		ActionEvent actionEvent = new ActionEvent(this, "saleProp");
	
        DataAccessHandler.instance.access(TcpManager.connect, 1013, bytes, actionEvent);	
	}
	
	public void OnUseButton(GameObject go)
	{		
		// Checks locally first. Any non-zero result shows a failure tip and sends nothing.
		int size = prop.checkUse(Player.self, curNum);
		if (size != 0) 
		{
			Tips.show("@windowUseGoodsFail");				
			return;
		}
		
		WindowLoadingManager.OpenLoading ();
            
        ByteBuffer bytes = new ByteBuffer();

        // Payload is PROP_USE, then sid, bundle index and count as shorts. The reply arrives as
        // "useProp".
        bytes.writeByte(PropChannelDef.PROP_USE);
        bytes.writeShort(prop.getSid());
        bytes.writeShort(index);
        bytes.writeShort(curNum);
			
		ActionEvent actionEvent = new ActionEvent(this, "useProp");
	
        DataAccessHandler.instance.access(TcpManager.connect, 1013, bytes, actionEvent);		

	}
	
	
	private IEnumerator OpenLoad(float wtime){
		yield return new WaitForSeconds(wtime);
 		WindowManager.openWindow("WindowLoading");
	}
	
	
	
	/// <summary>
	/// Handles the two replies by action name. Local state changes only on success. On failure the
	/// exception from actionEvent.parameter is logged and passed to NetErrorManager. In both cases
	/// the callers are refreshed and the dialog closes.
	/// </summary>
	public void action(ActionEvent actionEvent)
	{
		string action = (string)actionEvent.action;
		if(action == "saleProp")
		{
			if (actionEvent.isOK ())
			{
				WindowLoadingManager.CloseLoading();
				// Credits getSaleOriPrice times the sold count, the same amount the dialog showed,
				// then removes that many from the bundle.
				Player.self.getManorBases().incrMoney(prop.getSaleOriPrice() * curNum,-1);
				Player.self.getBundle().decrProp(prop.getSid(),curNum);
				Tips.show("@WindowResourceList10");
			}
			else
			{
				DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("Sale prop error,message=" + dae.Message,dae);
				NetErrorManager.Instance.NetErrorPrograss(dae);
			}
			
			if(window != null)
			{
				window.RefreashPackBox();
			}
			closeButton.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);		
		}
		else if (action == "useProp")
		{
			if (actionEvent.isOK ())
			{
				WindowLoadingManager.CloseLoading();
				if(prop is GiftPackage)
				{
					string[] strs;
					string mess = string.Empty;
					// The translated header and the award text are joined with commas and split
					// back into separate parts for the tips window.
					mess = Translator.trans("GiftPacksMessage") + ","+(prop as GiftPackage).getTotalAward (curNum).toString();
					strs = mess.Split(new char[] { ',' });
					WindowManager.openWindow("WindowGiftPackTips");
					// Fewer than 7 parts pass 3 to initMessageLabel. Every larger count passes 0.
					if(strs.Length > 14){
						GameObject.Find("WindowGiftPackTips").GetComponent<GiftTips>().initMessageLabel(strs,0);
					}else if(strs.Length >= 0 && strs.Length <= 6)
					{
						GameObject.Find("WindowGiftPackTips").GetComponent<GiftTips>().initMessageLabel(strs,3);
					}else{
						GameObject.Find("WindowGiftPackTips").GetComponent<GiftTips>().initMessageLabel(strs,0);
					}
				}
				else
				{
					Tips.show("@WindowResourceList9");
				}
				// Applies the prop locally, then removes the used count from that bundle slot.
				prop.use(Player.self,curNum);
				Player.self.getBundle().decrPropByIndex(prop.getSid(),index,curNum);
				WindowUI windowui = WindowManager.getWindow("WindowUI") as WindowUI;
				if(windowui != null)
				{
					windowui.queue.updateResourlistMsg();
				}
			}
			else
			{
				DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("Use prop error,message=" + dae.Message,dae);
				NetErrorManager.Instance.NetErrorPrograss(dae);
			}
			
			if(window != null)
			{
				window.RefreashPackBox();
			}
			
			// Refreshes whichever callers the SetData methods stored.
			if(resourceMore != null)
			{
				resourceMore.update();
			}
			
			if(panelMagicEffect != null)
			{
				panelMagicEffect.RefreashContent(PanelMagicEffect.singlePrice);
			}
			
			closeButton.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);		
		}
	}
	
	/// <summary>
	/// Parses the text and clamps it: a value at or below minNum gives minNum, and one at or above
	/// maxNum gives maxNum. Non-numeric text falls into the empty catch, so curNum keeps its old
	/// value and the input is reset to it. With min 1 and max 5, "9" gives 5, "0" gives 1, and
	/// "abc" restores the previous count.
	/// </summary>
	private void OnSubmit(string inputString)
	{
		try
		{
			int num = int.Parse(inputString);
			if(num <= minNum)
			{
				curNum = minNum;
			}else
			if(num >= maxNum)
			{
				curNum = maxNum;
			}else
			{
				curNum = num;
			}
		
			sNumMoney.text = (prop.getSaleOriPrice() * curNum).ToString();
		
			setSliderValue();
	
		}catch{
		
		}
		
		input.text  = curNum.ToString();
		
		// Clearing the flag stops Update from submitting again until the input is next selected.
		isSelect = false;
	}
	
	/// <summary>
	/// Inverse of setSliderValue: with min 1 and max 5, value 0.5 gives 3. The count and price text
	/// follow the slider.
	/// </summary>
	public void onSliderChange(float val) {
		curNum = Mathf.RoundToInt(val * (maxNum - minNum) + minNum);
		input.text = curNum.ToString();
		sNumMoney.text = (prop.getSaleOriPrice() * curNum).ToString();
		
	}
	

}
