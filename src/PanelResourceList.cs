/*
 * Shows a six-row resource panel, gold plus five resources, and handles opening a resource's
 * detail view, buying a resource item with gold and using one. init must run first, because it
 * builds the row array that update fills. update stores each resource row's display data and item
 * sids on its button, and change reads that data back when a row is pressed. resourceProp and
 * goodsIDMoney carry the chosen item from change to BuyYes, action and UseResourceProps.
 */
using System.Collections;
using UnityEngine;

public class PanelResourceList : MonoBehaviour, IView, ActionListener, ChangeListener
{
    public GridResource gridResource;
    public GridResource goldGrid;
    public UIDraggablePanel content;
    public UIGrid grid;

    /// <summary>
    /// Row slots: index 0 is the gold row, and indexes 1 to 5 are money, food, wood, leather and
    /// iron, in that order.
    /// </summary>
    private GridResource[]  _girds;

    public UILabel desc;

    public GameObject resourceContentObject;
    public GameObject resourceMoreObject;

    private WindowBase _window;

    private Prop resourceProp;

    private bool isLoadWindow;

    /// <summary>
    /// One entry per non-gold row; entry i mirrors row i + 1.
    /// </summary>
    private ResourceCellData[] resourceItemDatas = new ResourceCellData[5];

    private GoodsIDMoney goodsIDMoney = new GoodsIDMoney();

    /// <summary>
    /// Registers with the WindowResourceList window so its events reach change and action, then
    /// builds the rows. Slot 0 reuses goldGrid, and slots 1 to 5 are clones of the gridResource
    /// template parented under the grid.
    /// </summary>
    public void init()
    {
        _window = WindowManager.getWindow("WindowResourceList");
        _window.addListener(this);

        _girds = new GridResource[]{goldGrid, null, null, null, null, null};
        for (int i = 1; i < 6; i++)
        {
            GridResource gr = Instantiate(gridResource) as GridResource;
            _girds[i] = gr;
            gr.transform.parent = grid.transform;
            gr.gameObject.SetActive(true);
        }
        update();
    }
    void FixedUpdate()
    {
        if (isLoadWindow && WindowManager.getWindow("WindowLoading") != null)
        {
            WindowManager.closeWindow("WindowLoading");
            isLoadWindow = false;
        }
    }

    /// <summary>
    /// Advances the guide to step 44 at once and to step 45 after the given delay; change passes
    /// 3.5 seconds.
    /// </summary>
    IEnumerator GuideContinue(float time)
    {
        NGUIPosition.ContinueGuide(new int[] { 44 });//点击更多
        yield return new WaitForSeconds(time);
        NGUIPosition.ContinueGuide(new int[]{45});

    }
    public void change(object source, int type)
    {
        // Type 3016 comes from a row button whose data update set to a ResourceCellData. It swaps
        // to the detail view and hands that data to ResourceMore before refreshing it. Type 3015
        // swaps back.
        if (type == 3016)
        {
            NGUI_buttonBase target = source as NGUI_buttonBase;
            ResourceCellData resourcecell = (ResourceCellData)target.data;
            resourceMoreObject.SetActive(true);//打开拥有资源详情
            resourceContentObject.SetActive(false);//关闭资源详情
            resourceMoreObject.GetComponent<ResourceMore>().resourcecell = resourcecell;
            resourceMoreObject.GetComponent<ResourceMore>().update();
            StartCoroutine(GuideContinue(3.5f));
            
        }
        else if (type == 3015)
        {
            resourceMoreObject.SetActive(false);//关闭拥有资源详情
            resourceContentObject.SetActive(true);//打开资源详情
        }
        else if (type == 4013)//购买制定数量资源
        {
            // Type 4013 is a purchase: the button carries a GoodsIDMoney, and resourceProp becomes
            // a factory sample for its sid rather than a bundle entry.
            NGUI_buttonBase temp = source as NGUI_buttonBase;
            goodsIDMoney = (GoodsIDMoney)temp.data;
            resourceProp = Prop.factory.getSample(goodsIDMoney.goodsProp.getSid()) as Prop;
            Alert.show("@alert", Translator.trans("WindowResourceList6", goodsIDMoney.price.ToString()), BuyYes, Translator.trans("ok"), Translator.trans("WindowResourceList7"));
        }
        else if (type == 4024)
        {
            // Type 4024 is a use: resourceProp is taken from the player's bundle by sid, and the
            // dialog gets it with a count of 1 and the detail view's ResourceMore.
            NGUI_buttonBase temp = source as NGUI_buttonBase;
            goodsIDMoney = (GoodsIDMoney)temp.data;
            resourceProp = Player.self.getBundle().getPropBySid(goodsIDMoney.goodsProp.getSid());
            //使用资源
            WindowGoodsDialog window = WindowManager.openWindow("player/WindowGoodsDialog") as WindowGoodsDialog;

            window.SetDataResource(resourceProp, 1, resourceMoreObject.GetComponent<ResourceMore>());
            
        }
    }

    /// <summary>
    /// Confirmation callback for a purchase. With too little gold it shows the shortfall (a price
    /// of 50 against 30 gold gives 20) and offers the recharge window. Otherwise it sends byte 4,
    /// the sid and the short 1 to 1015, storing resourceProp on the event for the reply.
    /// </summary>
    void BuyYes()
    {
        if (Player.self.getGold() < goodsIDMoney.price)  //如果金币不足则弹出提示
        {
            string num = (goodsIDMoney.price - Player.self.getGold()).ToString();
            Alert.show("@alert", Translator.trans("BuildUpError1_1", num), RechargeGold, "@windowGoRecharge", "@cancle");
        }
        else
        {
            WindowLoadingManager.OpenLoading();
            ByteBuffer byteBuffer = new ByteBuffer();
            byteBuffer.writeByte(4);
            byteBuffer.writeShort(goodsIDMoney.goodsProp.getSid());
            byteBuffer.writeShort(1);
            ActionEvent actionEvent = new ActionEvent(this, "buyResource");
            actionEvent.setTemp(resourceProp);
            DataAccessHandler.instance.access(TcpManager.connect, 1015, byteBuffer, actionEvent);
        }
    }
    private void RechargeGold()
    {
        WindowManager.openWindow("WindowRecharge");
    }
    /// <summary>
    /// Depends on change having set resourceProp first. A nonzero checkUse code stops with a tip;
    /// otherwise the request carries the sid, the prop's bundle index and 1, in that order.
    /// </summary>
    public void UseResourceProps()//usepro
    {
        int code = resourceProp.checkUse(Player.self, 1);
        int index = Player.self.getBundle().getPropIndex(resourceProp.getSid());
        if (code != 0)
        {
            Tips.show("@windowUseGoodsFail");
            return;
        }
        ByteBuffer byteBuffer = new ByteBuffer();
        byteBuffer.writeByte(PropChannelDef.PROP_USE);
        byteBuffer.writeShort(resourceProp.getSid()); // 该数据写的是sid
        byteBuffer.writeShort(index);
        byteBuffer.writeShort(1);
        ActionEvent actionEvent = new ActionEvent(this, "useresourceProp");
        DataAccessHandler.instance.access(TcpManager.connect, 1013, byteBuffer, actionEvent);
    }
    private System.Collections.IEnumerator OpenLoad(float wtime)
    {
        yield return new WaitForSeconds(wtime);
        WindowManager.openWindow("WindowLoading");
    }
    /// <summary>
    /// A successful purchase reply holds an unsigned byte code and two ints. Code 0 writes the
    /// first int through setGold and the second through setSystemGold; codes 1 to 3 show their own
    /// tips, and other codes show nothing. A failed request closes the loading window and shows the
    /// upFailure text.
    /// </summary>
    public void action(ActionEvent actionEvent)
	{
        string action = (string)actionEvent.action;
        if (action == "buyResource")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                Prop prop = (Prop) actionEvent.getTemp();
                ByteBuffer byteBuffer = (ByteBuffer) actionEvent.parameter;

                int code = byteBuffer.readUnsignedByte();
                int doublePay = byteBuffer.readInt();
                int gold = byteBuffer.readInt();

                if (code == 0)
                {
                    Player.self.setGold(doublePay);
                    Player.self.setSystemGold(gold);
                    Tips.show("@WindowResourceList6_1");
                }
                else if (code == 1)
                {
                    Tips.show("@windowGoodsMoneyErrorTitle");
                }
                else if (code == 2)
                {
                    Tips.show("@GoodsNotFound");
                }
                else if (code == 3)
                {
                    Tips.show("@BackpackNotEnoughSpace");
                }
            }
            else
            {
                WindowLoadingManager.CloseLoading();
                Tips.show(Translator.trans("upFailure"));
            }
        }
    }
    /// <summary>
    /// Requires init to have filled _girds. The gold row shows only its name and raw total; the
    /// other five rows share one pattern.
    /// </summary>
    public void update()
    {
        Player p = Player.self;
        ManorBases mb = p.getManorBases();

        int gold = p.getGold();
        int money = mb.getMoney();
        int food = mb.getFood();
        int wood = mb.getWood();
        int leather = mb.getLeather();
        int iron = mb.getIron();

        _girds[0].headIcon.spriteName = "icon_gold";
        _girds[1].headIcon.spriteName = "icon_money";
        _girds[2].headIcon.spriteName = "icon_food";
        _girds[3].headIcon.spriteName = "icon_wood";
        _girds[4].headIcon.spriteName = "icon_leather";
        _girds[5].headIcon.spriteName = "icon_iron";

        _girds[0].nameLabel.text = "@gold";
        _girds[0].outputLabel.text = gold.ToString();

        for (int i = 0; i < 6; i++)
        {
            _girds[i].headIcon.MakePixelPerfect();
        }

        // Output is the getter's value times 60, labelled per hour: a getOutputMoney of 25 shows
        // 1500 per hour. The slider is current over capacity in float division, so 500 of 2000
        // gives 0.25, and a capacity of 0 yields infinity or NaN instead of an exception.
        int output = mb.getOutputMoney() * 60;
        int max = mb.getMaxMoney();
        _girds[1].nameLabel.text = "@money";
        _girds[1].outputLabel.text = StringKit.intToThousand(output) + "/" + Translator.trans("hour");
        _girds[1].percentLabel.text = StringKit.intToThousand(money) + "/" + StringKit.intToThousand(max);
        _girds[1].percentSlider.sliderValue = ((float)money) / max;

        output = mb.getOutputFood() * 60;
        max = mb.getMaxFood();
        _girds[2].nameLabel.text = "@food";
        _girds[2].outputLabel.text = StringKit.intToThousand(output) + "/" + Translator.trans("hour");
        _girds[2].percentLabel.text = StringKit.intToThousand(food) + "/" + StringKit.intToThousand(max);
        _girds[2].percentSlider.sliderValue = ((float)food) / max;

        output = mb.getOutputWood() * 60;
        max = mb.getMaxWood();
        _girds[3].nameLabel.text = "@wood";
        _girds[3].outputLabel.text = StringKit.intToThousand(output) + "/" + Translator.trans("hour");
        _girds[3].percentLabel.text = StringKit.intToThousand(wood) + "/" + StringKit.intToThousand(max);
        _girds[3].percentSlider.sliderValue = ((float)wood) / max;

        output = mb.getOutputLeather() * 60;
        max = mb.getMaxLeather();
        _girds[4].nameLabel.text = "@leather";
        _girds[4].outputLabel.text = StringKit.intToThousand(output) + "/" + Translator.trans("hour");
        _girds[4].percentLabel.text = StringKit.intToThousand(leather) + "/" + StringKit.intToThousand(max);
        _girds[4].percentSlider.sliderValue = ((float)leather) / max;

        output = mb.getOutputIron() * 60;
        max = mb.getMaxIron();
        _girds[5].nameLabel.text = "@iron";
        _girds[5].outputLabel.text = StringKit.intToThousand(output) + "/" + Translator.trans("hour");
        _girds[5].percentLabel.text = StringKit.intToThousand(iron) + "/" + StringKit.intToThousand(max);
        _girds[5].percentSlider.sliderValue = ((float)iron) / max;

        // Copies each resource row's displayed values into its cell data, then attaches three
        // consecutive sids per resource, base + 1 to base + 3. Money gets 8001 to 8003, food 8013
        // to 8015, wood 8007 to 8009, leather 8010 to 8012, and iron 8004 to 8006.
        for (int i = 0; i < resourceItemDatas.Length; i++)
        {
            resourceItemDatas[i].headiconName = _girds[i + 1].headIcon.spriteName;
            resourceItemDatas[i].nameStr = _girds[i + 1].nameLabel.text;
            resourceItemDatas[i].outputStr = _girds[i + 1].outputLabel.text;
            resourceItemDatas[i].percentStr = _girds[i + 1].percentLabel.text;
            resourceItemDatas[i].percentSliderValue = _girds[i + 1].percentSlider.sliderValue;

            if (i == 0)
            {
                resourceItemDatas[i].sids = new int[3];
                for (int j = 0; j < 3; j++)
                {
                    resourceItemDatas[i].sids[j] = 8000 + j + 1;
                }
            }
            else if (i == 1)
            {
                resourceItemDatas[i].sids = new int[3];
                for (int j = 0; j < 3; j++)
                {
                    resourceItemDatas[i].sids[j] = 8012 + j + 1;
                }
            }
            else if (i == 2)
            {
                resourceItemDatas[i].sids = new int[3];
                for (int j = 0; j < 3; j++)
                {
                    resourceItemDatas[i].sids[j] = 8006 + j + 1;
                }
            }
            else if (i == 3)
            {
                resourceItemDatas[i].sids = new int[3];
                for (int j = 0; j < 3; j++)
                {
                    resourceItemDatas[i].sids[j] = 8009 + j + 1;
                }
            }
            else if (i == 4)
            {
                resourceItemDatas[i].sids = new int[3];
                for (int j = 0; j < 3; j++)
                {
                    resourceItemDatas[i].sids[j] = 8003 + j + 1;
                }
            }
            // This is the data that change reads back from the row button on type 3016.
            _girds[i + 1].buttonBase.data = resourceItemDatas[i];
        }

        desc.text = Translator.trans("warehouse desc1","16k");


    }

    /// <summary>
    /// Only the two-argument change form reacts here; the other overloads are empty.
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
