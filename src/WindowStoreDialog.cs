/*
 * Quantity dialog for buying a shop item with gold (SetData) or exchanging a merit-shop item for
 * fight score (setMeritorious). Each setter fixes a unit price and maxNum and resets curNum to 1.
 * The minus, plus and max buttons, the slider and typed input all keep curNum within
 * minNum..maxNum and keep the input text, total label and slider in step. Confirm codes in change
 * check the request and send it on port 1015; action applies the reply to the bundle and currency
 * and then closes the dialog by clicking closeButton.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;


public class WindowStoreDialog : NGUI_windowBase,ActionListener
{
    /// <summary>
    /// Sent an OnClick after every successful reply, which closes the dialog.
    /// </summary>
    public WindowCloseButton closeButton;
    public UISprite goodsSprite;
    public UILabel goodsName;
    public UILabel singlePrice;
    /// <summary>
    /// Total cost label; change parses it back as the amount to compare with gold or fight score,
    /// so it has to hold digits.
    /// </summary>
    public UILabel sNumMoney;
    public UISlider sNumSlider;
    public UIInput input;
    public UILabel maxNumLabel;
    //战功的积分显示
    public UILabel meritoriousMaxLabel;
    public UILabel meritoriousLabel;
    public UISprite meritoriousFalse;
    //产物兑换时数量改变text
    public UILabel totleTitle;
    /// <summary>
    /// Unit price from whichever setter ran last; every total is this times curNum.
    /// </summary>
    private int singelprice;
    public UIEventListener reduceButtonLis;
    public UIEventListener addButtonLis;
    public UIEventListener maxButtonLis;
    public NGUI_buttonBase buyButton;
    public UILabel butButtonLabel;
    /// <summary>
    /// Last parsed input value; Update acts only when typed text differs from it, so unchanged text
    /// is not rewritten every frame.
    /// </summary>
    private int oldValue;

    //commodity data
    public GoodsIDMoney goodsidMoney = new GoodsIDMoney();
    public MeritoriousGoods meritorGoods = new MeritoriousGoods();
    private Prop prop;
    private int maxNum;
    //commodity number,min=1
    private int minNum = 1;
    private int curNum;

    private WindowBase window;
    /// <summary>
    /// Quantity captured when an exchange is sent, then used when the reply arrives to raise the
    /// daily exchange count.
    /// </summary>
    private int buymeritors;
    public WindowStoreDialog() { }

    /**
     * 战功商店的商品进行购买
     * */
    public void setMeritorious(MeritoriousGoods meritgood)
    {
        this.meritorGoods = meritgood;
        this.prop = meritgood.goodsProp;
        this.setObjectshow();
        this.goodsName.text = prop.getName();
        this.goodsSprite.spriteName = prop.getStyle();
        //单价
        this.meritoriousLabel.text = Translator.trans("unioncitymsg2",meritorGoods.price.ToString());
        // A buyMax above 0 is a cap on exchanges; otherwise 99 is used as the cap.
        if (meritorGoods.buyMax > 0)
        {
            this.meritoriousMaxLabel.text = Translator.trans("unioncitymsg3", meritgood.buyMax.ToString());
            int sellnum = Player.self.getChangeNumBySid(meritgood.goodsProp.getSid(), meritgood.index);
            // Example: price 50, buyMax 10 and 3 already exchanged pass 7 to getMinBuyMax.
            maxNum = getMinBuyMax(meritgood.price,meritgood.buyMax - sellnum);
        }
        else
        {
            this.meritoriousMaxLabel.text = "@unioncity9_0";
            maxNum = getMinBuyMax(meritgood.price, 99);
        }
        this.maxNumLabel.text = maxNum.ToString();
        
        // Every open starts from quantity 1, whatever was chosen before.
        curNum = 1;
        this.input.text = curNum.ToString();
        this.oldValue = curNum;
        this.singelprice = meritorGoods.price;
        this.sNumMoney.text = (meritorGoods.price * curNum).ToString();
        setSliderValue();
    }

    public int getMinBuyMax(int price ,int num1)
    {
        // Caps at 99, then at the affordable count fightscore/price, then raises the result to at
        // least 1. Example: 7 wanted, fight score 120 and price 50 give min(7, 120/50=2) = 2;
        // fight score 30 gives 0, which is raised to 1.
        int buyMax = num1 < 99 ? num1 : 99;
        int fightscore = Player.self.getManorBases().getFightScore();
        int buynumMax = fightscore / price;
        buyMax = buyMax > buynumMax ? buynumMax : buyMax;
        if(buyMax < 1)
        {
            buyMax = 1;
        }
        return buyMax;
    }

    public void setObjectshow()
    {
        // Switches the layout to exchange mode: the merit price shows, the gold price and max
        // label hide, and the buy button's text and cmd change.
        this.meritoriousLabel.gameObject.SetActive(true);
        this.meritoriousFalse.gameObject.SetActive(false);
        this.singlePrice.gameObject.SetActive(false);
        this.maxNumLabel.gameObject.SetActive(false);
        this.totleTitle.text = "@unioncity12";
        this.buyButton.gameObject.GetComponentInChildren<UILabel>().text = "@unioncity11";
        this.buyButton.gameObject.GetComponent<NGUI_buttonBase>().cmd = "CMD_WINDOW_MERITOR_EXCHANGE_SURE_BUTTON";
    }

    /**
     * 商品购买界面数据设定
     * */
    public void SetData(GoodsIDMoney goodsidmoney)
    {
        this.goodsidMoney = goodsidmoney;
        this.prop = goodsidmoney.goodsProp;
        this.goodsName.text = prop.getName();
        this.goodsSprite.spriteName = prop.getStyle();
        this.singlePrice.text = goodsidMoney.price.ToString();
        // Gold purchases are capped by the item's getMaxNums, not by the player's gold.
        this.maxNum = prop.getMaxNums();
        this.maxNumLabel.text = maxNum.ToString();
        this.curNum = 1;
        this.input.text = curNum.ToString();
        this.oldValue = curNum;
        singelprice = goodsidMoney.price;
        this.sNumMoney.text = (goodsidMoney.price * curNum).ToString();
        setSliderValue();
    }

	/**
	 * 设置滑动条值
	 * */
	private void setSliderValue()
	{
        // Slider position is (curNum-minNum)/(maxNum-minNum): with min 1, max 5 and cur 3 it is
        // 0.5; when max equals min it stays full.
        if (maxNum - minNum != 0)
        {
            this.sNumSlider.sliderValue = (curNum - minNum) * 1f / (maxNum - minNum);
        }
        else
        {
            this.sNumSlider.sliderValue = 1;
        }
	}

    public override void init()
    {
        base.init();
    }

    protected override void begin()
    {
        base.begin();
        // Listeners are attached in begin rather than init.
        SceneManager.instance.getScene().addListener(this);
        this.reduceButtonLis.onClick = OnReduceButton;
        this.addButtonLis.onClick = OnAddButton;
        this.maxButtonLis.onClick = OnMaxButton;
    }

    /**
     * 减按钮的触发事件
     * */
    public void OnReduceButton(GameObject go)
    {
        // Decrements first, then clamps, so at 1 the value stays 1.
        this.curNum = Mathf.Max(minNum, --this.curNum);
        this.input.text = curNum.ToString();
        this.sNumMoney.text = (singelprice * curNum).ToString();
        setSliderValue();
    }

	/**
	 * 加按钮的触发事件
	 * */
	public void OnAddButton(GameObject go)
	{
        // Increments first, then clamps, so at maxNum the value stays there.
        this.curNum = Mathf.Min(maxNum, ++this.curNum);
        this.input.text = curNum.ToString();
        this.sNumMoney.text = (singelprice * curNum).ToString();
        setSliderValue();
	}

	/**
	 * 最大按钮的触发事件
	 * */
	public void OnMaxButton(GameObject go)
	{
        this.curNum = maxNum;
        this.input.text = curNum.ToString();
        this.sNumMoney.text = (singelprice * curNum).ToString();
        setSliderValue();
	}

    public override void change(System.Object source, int type)
    {
        if(type == 4015)
        {
            // Empty input closes the dialog without buying.
            if (input.text.Trim().Equals(string.Empty))
            {
                input.text = "0";
                WindowManager.closeWindow("WindowStoreDialog", true);
                return;
            }
            // Example: a total of 300 with 250 gold fails here, and the alert reports the 50 still
            // needed along with a recharge option.
            if (Player.self.getGold() >= int.Parse(sNumMoney.text))
            {
                ByteBuffer buffer = new ByteBuffer();
                buffer.writeByte(ShopPortDef.BUY);
                buffer.writeShort(goodsidMoney.goodsProp.getSid());
                // The quantity is taken from the input text and written as a short.
                buffer.writeShort(int.Parse(input.text));
                ActionEvent callback = new ActionEvent(this, "buyStoreGooods");
                callback.setTemp(goodsidMoney.goodsProp);
                DataAccessHandler.instance.access(TcpManager.connect, 1015, buffer, callback);
            }
            else
            {
                string errorInfo = (int.Parse(sNumMoney.text) - Player.self.getGold()).ToString();
                Alert.show("@windowGoodsMoneyErrorTitle", Translator.trans("BuildUpError1_1",errorInfo), RechargFunction, "@windowGoRecharge", "@cancle");
                WindowManager.closeWindow("WindowStoreDialog");
            }
        }else if(type == 3069)
        {
            if (input.text.Trim().Equals(string.Empty))
            {
                input.text = "0";
                WindowManager.closeWindow("WindowStoreDialog", true);
                return;
            }

            // Exchange counts are kept per day; when the last exchange time is not today, the
            // counts are cleared and the time reset before the same checks run.
            if (DateKit.isInSameDay(Player.self.getChangeTime(), TimeKit.getSecondTime()))
            {
                int curNum = 0;
                // The pattern accepts digits only and also matches empty text, so emptiness is
                // tested separately.
                if (Regex.IsMatch(sNumMoney.text.Trim(), "^[0-9]*$") && !sNumMoney.text.Trim().Equals(string.Empty))
                {
                    curNum = int.Parse(sNumMoney.text);
                }
                else
                {
                    Tips.show("@unioncityerror3");
                    return;
                }
                if (prop.getBuyNeedLevel() > Player.self.getLevel()) {
                    Tips.show("@unioncityerror0");
                }
                // A buyMax of 0 means there is no limit; reaching the limit stops the exchange.
                if (meritorGoods.buyMax != 0 && meritorGoods.buyMax <= Player.self.getChangeNumBySid(meritorGoods.goodsProp.getSid(), meritorGoods.index))
                {
                    Tips.show("@unioncityerror1");
                    return;
                }
                // The total has to be strictly less than the current fight score for the exchange
                // to go ahead.
                if (Player.self.getManorBases().getFightScore() > curNum)
                {
                    sureExchange();
                }
                else
                {
                    Tips.show("@unioncityerror4");
                }
            }
            else
            {
                Player.self.clearChangeNum();
                int curNum = 0;
                Player.self.setChangeTime(TimeKit.getSecondTime());
                if (Regex.IsMatch(sNumMoney.text.Trim(), "^[0-9]*$") && !sNumMoney.text.Trim().Equals(string.Empty))
                {
                    curNum = int.Parse(sNumMoney.text);
                }
                else
                {
                    Tips.show("@unioncityerror3");
                    return;
                }
                if (prop.getBuyNeedLevel() > Player.self.getLevel())
                {
                    Tips.show("@unioncityerror0");
                }
                if (meritorGoods.buyMax != 0 && meritorGoods.buyMax <= Player.self.getChangeNumBySid(meritorGoods.goodsProp.getSid(), meritorGoods.index))
                {
                    Tips.show("@unioncityerror1");
                    return;
                }
                if (Player.self.getManorBases().getFightScore() > curNum)
                {
                    sureExchange();
                }
                else
                {
                    Tips.show("@unioncityerror4");
                }
            }
        }
    }
    /**
     * 确定兑换
     * */
    private void sureExchange()
    {
        int buypropnum = int.Parse(input.text);
        // Remaining allowance for today; asking for more shows it in the tip. This check is
        // skipped when buyMax is 0.
        int maxnum = meritorGoods.buyMax - Player.self.getChangeNumBySid(meritorGoods.goodsProp.getSid(), meritorGoods.index);
        if (meritorGoods.buyMax != 0 && buypropnum > maxnum)
        {
            string inputt = Translator.trans("unioncityerror2",maxnum.ToString());
            Tips.show(inputt);
            return;
        }
        WindowLoadingManager.OpenLoading();
        buymeritors = int.Parse(input.text);
        ByteBuffer buffer = new ByteBuffer();
        // Payload: a sub-command byte, then the goods index, the sid and the quantity, each as a
        // short.
        buffer.writeByte(ShopPortDef.SUREEXCHANGE);
        buffer.writeShort(meritorGoods.index);
        buffer.writeShort(meritorGoods.goodsProp.getSid());
        buffer.writeShort(int.Parse(input.text));
        ActionEvent callback = new ActionEvent(this, "sureexchangegoods");
        // The prop rides along on the callback so the reply handler gets it back.
        callback.setTemp(meritorGoods.goodsProp);
        DataAccessHandler.instance.access(TcpManager.connect, 1015, buffer, callback);
    }

    private void RechargFunction()
    {
        WindowManager.openWindow("WindowRecharge");
    }

    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "buyStoreGooods")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                Prop goods = (Prop)actionEvent.getTemp();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
                // The first byte is a status code; only 0 is followed by the new prop's sid and
                // data, then gold and system gold. Every status ends by closing the dialog.
                int boolean = buffer.readUnsignedByte();
                if (boolean == 0)
                {
                    Prop prop = (Prop)Prop.factory.newSample(buffer.readUnsignedShort());
                    prop.bytesRead(buffer);
                    Player.self.getBundle().incrProp(prop);

                    int gold = buffer.readInt();
                    int sysGold = buffer.readInt();
                    Player.self.setGold(gold);
                    Player.self.setSystemGold(sysGold);
                    Tips.show("@StoreBuyMessage");

                }
                else if (boolean == 1)    //商品已下架
                {
                    Tips.show("@windowGoodsMoneyErrorTitle");
                }
                else if (boolean == 2)      //没有此类商品
                {
                    Tips.show("@GoodsNotFound");
                }
                else if (boolean == 3)    //背包空间不足
                {
                    Tips.show("@BackpackNotEnoughSpace");
                }
                closeButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                DataAccessException msg = actionEvent.parameter as DataAccessException;
                Log.error("Sale prop error,message=" + msg.Message, msg);
                // Network failures go to NetErrorManager, and the dialog stays open.
                NetErrorManager.Instance.NetErrorPrograss(msg);
            }
        }
        else if (action == "sureexchangegoods")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                Prop goods = (Prop)actionEvent.getTemp();
                ByteBuffer buffer = (ByteBuffer)actionEvent.parameter;
                int boolean = buffer.readUnsignedByte();
                if (boolean == 0)
                {
                    Prop prop = (Prop)Prop.factory.newSample(buffer.readUnsignedShort());
                    prop.bytesRead(buffer);
                    Player.self.getBundle().incrProp(prop);

                    // A successful exchange reply ends with the new fight score.
                    int fightscore = buffer.readInt();
                    Player.self.getManorBases().setFightScore(fightscore);
                    // Only capped goods count toward the daily tally, which uses the quantity
                    // saved in sureExchange.
                    if(meritorGoods.buyMax > 0)
                    {
                        Player.self.incrChangeNumBySid(meritorGoods.goodsProp.getSid(),buymeritors,meritorGoods.index);
                        Player.self.setChangeTime(TimeKit.getSecondTime());
                    }
                    // Refreshes the merit window if it is open.
                    if (WindowManager.getWindow("WindowMeritorious") !=null)
                    {
                        WindowMeritorious windows = WindowManager.getWindow("WindowMeritorious") as WindowMeritorious;
                        windows.updateCurrent();
                        Log.info("updatecurrect is use!");
                    }

                    Tips.show("@StorechangeMessage");

                }
                else if (boolean == 1)    //战功不够
                {
                    Tips.show("@unioncityerror4");
                }
                else if (boolean == 2)      //没有此类商品
                {
                    Tips.show("@GoodsNotFound");
                }
                else if (boolean == 3)    //背包空间不足
                {
                    Tips.show("@BackpackNotEnoughSpace");
                }
                else if (boolean == 4)
                {
                    Tips.show("@unioncityerror1");
                }
                else if (boolean == 5)
                {
                    Tips.show("@unioncityerror0");
                }
                closeButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                DataAccessException msg = actionEvent.parameter as DataAccessException;
                Log.error("Sale prop error,message=" + msg.Message, msg);
                NetErrorManager.Instance.NetErrorPrograss(msg);
            }
        }
    }

    private void Update()
    {
        int parsed;
        // Acts on text that is non-empty and either not numeric or different from oldValue;
        // non-numeric text makes int.Parse throw, and the catch restores curNum.
        if (!input.text.Trim().Equals(string.Empty) && (!int.TryParse(input.text, out parsed) || oldValue != parsed))
        {
            try
            {
                int val = int.Parse(input.text);
                oldValue = val;
                // Clamp example: with min 1 and max 5, typing 9 gives 5, and the input is
                // rewritten to "5" with the total updated.
                if (val <= minNum)
                {
                    curNum = minNum;
                }
                else if (val >= maxNum)
                {
                    curNum = maxNum;
                }
                else
                {
                    curNum = val;
                }
                input.text = curNum.ToString();
                // Same total as the buttons: unit price times quantity.
                // Example: price 10, qty 2 gives 20.
                sNumMoney.text = (singelprice * curNum).ToString();
                setSliderValue();
            }
            catch
            {
                input.text = curNum.ToString();
            }

        }
    }
    public void onSliderChange(float val)
    {
        // Maps the slider back to a quantity: 0.5 with min 1 and max 5 gives 3. The slider is not
        // re-snapped to the rounded value.
        curNum = Mathf.RoundToInt(val * (maxNum - minNum) + minNum);
        input.text = curNum.ToString();
        sNumMoney.text = (singelprice * curNum).ToString();
    }
	public override void OnDestroy(){
		base.OnDestroy ();
		MessagePort.removeChangeListener (this);
	}
}
