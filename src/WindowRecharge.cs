/*
 * Drives the recharge window: a grid of goods, the player's gold and VIP level, progress toward
 * the next level and a row of gift rewards. When IS_RELEASE is set, goods are requested from
 * AndroidSDKManager; otherwise a local JSON file is loaded and its body field is parsed. Each
 * goods load rebuilds the grid with the first box selected. Two server requests answer through
 * action: one gives amounts for the progress bar, the other gives gift packages shown as reward
 * items. change tracks which goods box is selected, or switches to the VIP window.
 */
using UnityEngine;

public class WindowRecharge : NGUI_windowBase, ActionListener {

	/// <summary>
	/// buildGiftGrids reads each entry as [0] and [1].
	/// </summary>
	public static string[][] gifts;//限时礼包名称和图片名称

	public UIDraggablePanel content;
	private Good[] _goods;
	public UIGrid grid;

	public UILabel goldLabel;
	public UILabel vipLabel;
	public UILabel chargeDes;
	public UIGrid giftGrid;
	public UISlider slider;

	/// <summary>
	/// Tracks the selected goods box; after each grid rebuild it is the first box, and change type
	/// 110 moves it.
	/// </summary>
	WindowRechargeBox currentBox;
	//暂时还用测试充值状态
	private string testPath = "config/test/goods.json";
    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        // Requests gifts, with the loading overlay shown, as soon as the window is initialised.
        getGift();
    }
	public void setData(Good[] goods)
	{
		this._goods = goods;
		update();
	}

    protected override void begin()
    {
        base.begin();
        if (AndroidSDKManager.IS_RELEASE)
        {
            //在发布时用这个
            AndroidSDKManager.current.getGoodsList();
        }
        else
        {
            //在测试时用这个
            ResourceManager.instance.loadFile(testPath, loaded);
        }
        //显示玩家的现有金币
        goldLabel.text = Translator.trans("windowrechargetitlegold", Player.self.getTolGold().ToString());
        vipLabel.text = Translator.trans("WindowRecharge_currentVIP", Player.self.getReallyVipLevel().ToString());
        //显示VIP还需要金币
        requseNeedCharge();
    }

    private void requseNeedCharge()
    {
        // The reply is handled in action under the name showVipUpdateNeedNum.
        ByteBuffer bb = new ByteBuffer();
        bb.writeByte(2);
        ActionEvent ae = new ActionEvent(this, "showVipUpdateNeedNum");
        DataAccessHandler.instance.access(TcpManager.connect, 1021, bb, ae);
    }

    public void action(ActionEvent actionEvent)
    {
        string action = actionEvent.action as string;
        if (action == "showVipUpdateNeedNum")
        {
            //显示VIP等级
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer bb = (ByteBuffer)actionEvent.parameter;

                // The reply holds two ints in this order: the amount already recharged, then the
                // amount still needed.
                int hasReCharge = bb.readInt();
                int hasNeeChange = bb.readInt();

                // Below level 9 the slider is recharged / (recharged + needed), so 300 and 700
                // give 0.3; from level 9 up the bar is full and a fixed text is shown.
                if (Player.self.getReallyVipLevel() + 1 <= 9)
                {
                    chargeDes.text = Translator.trans("WindowRecharge_chargeTips", hasReCharge.ToString(), (Player.self.getReallyVipLevel() + 1).ToString(), hasNeeChange.ToString());
                    slider.sliderValue = (hasReCharge * 1.0f) / (hasReCharge + hasNeeChange);
                }
                else
                {
                    chargeDes.text = Translator.trans("VipRecharge1");
                    slider.sliderValue = 1.0f;
                }
                chargeDes.gameObject.SetActive(true);
            }
            else
            {
                DataAccessException dae = actionEvent.parameter as DataAccessException;
                Log.error("Get user info error ,error=" + dae.Message, dae);
                Alert.show("@error", dae.Message);
            }
        }
        else if (action == "getGift")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer bb = (ByteBuffer)actionEvent.parameter;
                // Layout: an unsigned byte count, then for each package an unsigned short id that
                // creates a sample from Prop.factory, followed by that package's own bytes.
                int length = bb.readUnsignedByte();
                GiftPackage[] giftPackages = new GiftPackage[length];
                for (int i = 0; i < length; i++)
                {
                    int pros = bb.readUnsignedShort();
                    giftPackages[i] = (GiftPackage)Prop.factory.newSample(pros);
                    giftPackages[i].bytesRead(bb);
                }
                // Wrapping the packages in a variable award lets setGifts list them like any other
                // award.
                Award award = Award.newVariableAward();
                award.setProps(giftPackages);
                setGifts(award);
            }
            else
            {
                DataAccessException exception = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(exception);
            }
        }
    }

	private void loaded(ActionEvent actionEvent)
	{
		string action=actionEvent.action as string;
		Loader loader=actionEvent.source as Loader;
		if(action=="done"){					
			byte[] bytes=null;
			if(loader is FileLoader){
				FileLoader floader=loader as FileLoader;
				bytes= floader.getBytes();
			}
			else if(loader is WWWLoader){
				WWWLoader wwwloader=loader as WWWLoader;
				bytes=wwwloader.getWWW().bytes;
			}
			string str=System.Text.Encoding.UTF8.GetString(bytes);
			Log.info("Goods string="+str);				
			string body=AndroidSDKManager.getVal(str,"body");
			Log.info("Goods body="+body);				
			_goods=GoodsParser.parse(body);					
			update();				
		}else if(action=="error"){
			Log.error("loadFile error,file="+loader.getUrl()+",message="+actionEvent.parameter, null);
		}
	}
	
	public override void update()
	{
		// Each update destroys and recreates every goods box, so _goods must be set before this
		// runs.
		base.update();
		clearGrids();
		buildGrids();
	}
	
	private void clearGrids()
	{
		// Immediate destruction leaves only the new boxes as children when the grid repositions.
		TransformKit.destroyImmediateChilds(grid.transform);
	}
	
	private void buildGrids()
	{
		for(int i=0;i<_goods.Length;i++)
		{
			GameObject gameObject=ResourceManager.instance.creatGameObject("scenes/windows/recharge/WindowRechargeBox");
			gameObject.transform.parent=grid.transform;
			gameObject.transform.localScale=Vector3.one;
			gameObject.transform.localPosition = Vector3.zero;
			gameObject.name=""+i;	
			// The first box starts selected and becomes currentBox, which change type 110 relies
			// on.
			if(i == 0)
			{
				currentBox = gameObject.GetComponent<WindowRechargeBox>();
				gameObject.GetComponent<WindowRechargeBox>().setData(_goods[i],true);
			}
			else
			{
				gameObject.GetComponent<WindowRechargeBox>().setData(_goods[i],false);
			}
		}
		grid.repositionNow=true;
	}

    private void buildGiftGrids()
    {
        // Does nothing when there are no gift pairs; otherwise it replaces the grid with one box
        // per pair.
        if (gifts == null || gifts.Length <= 0) return;
        TransformKit.destroyImmediateChilds(giftGrid.transform);
        for (int i = 0; i < gifts.Length; i++)
        {
            GameObject gameObject = ResourceManager.instance.creatGameObject("scenes/windows/recharge/WindowRechargeGiftBox");
            gameObject.transform.parent = giftGrid.transform;
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.name = "" + i;
            gameObject.GetComponent<WindowRechargeGiftBox>().setData(gifts[i][0], gifts[i][1]);
        }
        giftGrid.repositionNow = true;
    }

	public override void change(object source,int type)
    {
		if(type == 10007)
		{
			Tips.show("@WindowRecharge_noOpen");
			return;
		}
		if(type == 109)
		{
			SceneManagerLayer.Instance.setWindowClose(name);
			WindowManager.openWindow("WindowVIP",this);
		}
		else if(type == 110)
		{
			NGUI_buttonBase button = source as NGUI_buttonBase;
			//如果已经选了这个，就不需要在选
			if(button.gameObject == currentBox.gameObject)
			{
				return;
			}
			// Swaps the radio sprites so the old box goes to the background and the clicked box to
			// the foreground, and currentBox follows the click.
			currentBox.selectSprite.spriteName = "icon_radio_bg";
			currentBox = button.gameObject.GetComponent<WindowRechargeBox>();
			currentBox.selectSprite.spriteName = "icon_radio_fg";
		}
    }

    private void setGifts(Award award)
    {
        TransformKit.destroyChilds(giftGrid.transform);

        //系统奖励类
        int moneyValue = award.getMoney();
        int expValue = award.getExp();
        int foodNum = award.getFood();
        int iroNum = award.getIron();
        int vigorNum = award.getGinger();
        int genNum = award.getLeather();
        int treeNUm = award.getWood();
        int renown = award.getRenownExp();

        int index = 0;
        if (expValue > 0)
        {
            index++;
            addGrid("icon_exp", Translator.trans("exp")+"*" + expValue, index);
            
        }
        if (renown > 0)
        {
            index++;
            addGrid("icon_renown", Translator.trans("renown") + "*" + renown, index);
        }
        if (moneyValue > 0)
        {
            index++;
            addGrid("icon_money", Translator.trans("money") + "*" + moneyValue, index);
        }
        if (foodNum > 0)
        {
            index++;
            addGrid("icon_food", Translator.trans("food")+"*" + foodNum, index);
        }
        if (iroNum > 0)
        {
            index++;
            addGrid("icon_iron", Translator.trans("iron") + "*" + iroNum, index);
        }
        if (vigorNum > 0)
        {
            index++;
            addGrid("icon_vigor", Translator.trans("WindowVigor") + "*" + vigorNum, index);
        }
        if (genNum > 0)
        {
            index++;
            addGrid("icon_leather", Translator.trans("leather") + "*" + genNum, index);
        }
        if (treeNUm > 0)
        {
            index++;
            addGrid("icon_wood", Translator.trans("wood") + "*" + treeNUm, index);
        }

         //道具类
        Prop[] normalProps = award.getNormalProps();
        if (normalProps != null)
        {
            foreach (Prop prop in normalProps)
            {
                index++;
                addGrid(prop.getStyle(), prop.getName() + "*" + prop.getNums(), index);
            }
        }
        Prop[] props = award.getProps();
        if (props != null)
        {
            foreach (Prop pro in props)
            {
                index++;
                addGrid(pro.getStyle(), pro.getName() + "*" + pro.getNums(), index);
            }
        }
        Prop[] randomProps = award.getRandomProps();
        // Any non-null random list, even an empty one, adds a single marker item.
        if (randomProps != null)
        {
            index++;
            addGrid("icon_prop_random", "1", index);
        }       
    }

    /// <summary>
    /// 附加属性格子
    /// </summary>
    /// <param name="spriteName">Sprite name.</param>
    /// <param name="name">Name.</param>
    /// <param name="index">Index.</param>
    private void addGrid(string spriteName, string name, int index)
    {
        GameObject go = ResourceManager.instance.creatGameObject("scenes/windows/gift/GiftItem");
        go.transform.parent = giftGrid.transform;
        // Items are placed by hand 110 apart, so index 3 sits at x = 220.
        go.transform.localPosition = new Vector3((index-1) * 110, 0, -2);
        go.transform.localScale = new Vector3(1, 1, 1);
        // Six-digit names such as 000003 keep the names in index order.
        go.name = index.ToString("D6");
        go.GetComponent<GiftItem>().setData(spriteName, name);
    }


    public override void OnDestroy()
    {
        base.OnDestroy();
        SceneManager.instance.getScene().removeListener(this);
    }

    private void getGift()
    {
        // action closes this overlay in its getGift success branch.
        WindowLoadingManager.OpenLoading();

        ByteBuffer bb = new ByteBuffer();
        bb.writeByte(5);
        ActionEvent ae = new ActionEvent(this, "getGift");
        DataAccessHandler.instance.access(TcpManager.connect, 1031, bb, ae);
    }

}
