/*
 * Union army window with two panels. The left panel lists union soldier types and donates the
 * player's own soldiers to the union; the right panel lists the union's active armies, one
 * countdown row each. init requests the army queue, and a one-second timer ticks every task row;
 * when any row reports completion, the queue is requested again. Replies reach action keyed by
 * event name: donationSoldier moves soldiers from player to union, getUnionArmyInfo rebuilds the
 * right panel, and troop withdraws an army after a confirm dialog. OnDestroy removes the timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowUnionArmy : NGUI_windowBase, ActionListener,TimerListener
{
    //公会兵种的id，神天地魔  虎熊龟马
    public static int[] UNIONSOLDIERSIDS;

    public Transform leftContent ;
    public Transform rightContent;

    public UILabel curhave;
    public UILabel leaderDesc;
    public UILabel curArmy;

    public GameObject leftGroup;
    public GameObject rightGroup;

    public GameObject button1;
    public GameObject button2;

    /// <summary>
    /// Slider whose maximum is the player's own count of the selected soldier type; its value is
    /// the donation amount.
    /// </summary>
    public SliderTool tool;
    /// <summary>
    /// The selected soldier type and its row; change moves the highlight between rows through
    /// currentItem.
    /// </summary>
    private Soldier currentSoldier;
    private GameObject currentItem;

    private ArmyQueue armyQueue;
    private Army currentArmy;

    private TimerEvent timerEvent;
    /// <summary>
    /// Rows of the right panel. The list is null until a queue with at least one army has been
    /// shown, and while it is null onTimer does nothing.
    /// </summary>
    private List<WindowArmyTaskItem> taskItems;

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
        showGroup(true, false);
        initUnionSoldier();

        armyQueue = new ArmyQueue();
        getUnionArmyInfo();
        // The army counter starts at 0 out of the union maximum until the queue reply arrives.
        curArmy.text = Translator.trans("WIndowUnionArmy_armyTask","0", Player.self.getManorBases().getUnion().getMaxArmyNum().ToString());
        // Fires every 1000 ms until OnDestroy removes it.
        timerEvent = new TimerEvent(this, "updateArmyTask", 1000L);
        TimerCenter.timerCenter.addEvent(timerEvent);
    }

    private void showGroup(bool a, bool b)
    {
        leftGroup.SetActive(a);
        rightGroup.SetActive(b);
    }

    private void initUnionSoldier()
    {
        // UNIONSOLDIERSIDS is not assigned in this class; while it is null, the left list keeps
        // its current rows.
        if (UNIONSOLDIERSIDS == null)
        {
            return;
        }
        TransformKit.destroyChilds(leftContent);
        Union union = Player.self.getManorBases().getUnion();
        Soldier soldier = null;
        for (int i = 0; i < UNIONSOLDIERSIDS.Length; i++)
        {
            soldier = union.getSoldier(UNIONSOLDIERSIDS[i]) ;
            // Types the union has none of get a sample with count 0, so each configured id still
            // gets a row.
            if ( soldier == null)
            {
                soldier = Soldier.factory.newSample(UNIONSOLDIERSIDS[i]) as Soldier;
                soldier.setNums(0);
            }
            addSoldierItem(soldier, i);
        }
        leftContent.GetComponent<UIGrid>().repositionNow = true;
    }

    private void addSoldierItem(Soldier soldier, int index)
    {
        GameObject child = ResourceManager.instance.creatGameObject(ResourceManager.SCENES_PATH + "windows/army/WindowArmySelectItem");
        child.transform.parent = this.leftContent;
        child.transform.localPosition = new Vector3(0, 0, -10);
        child.transform.localScale = Vector3.one;
        // Zero-padded index names keep the grid order equal to the id order.
        child.name = index.ToString("D6");
        WindowArmySelectItem item = child.GetComponent<WindowArmySelectItem>();
        item.icon.spriteName = soldier.getHeadStyle();
        // Quality is shifted down by one to pick the label colour, so quality 1 uses colour index
        // 0.
        item.name.text = ColorKit.setLabelColor(soldier.getName(), soldier.getQuality() - 1);
        item.num.text = soldier.getNums().ToString();
        child.GetComponent<NGUI_buttonBase>().data = soldier;
        // The first row starts selected. The slider is capped by the player's own count of that
        // type, which is 0 when the player has none.
        if (index == 0)
        {
            this.currentSoldier = soldier;
            this.currentItem = child;
            item.selectedSprite.gameObject.SetActive(true);
            Soldier s = Player.self.getManorBases().getSoldier(soldier.getSid());
            int num = 0;
            if (s != null)
            {
                num = s.getNums();
            }
            tool.setMax(num);
            curhave.text = Translator.trans("WindowUnionArmy_curHave", num.ToString() );
        }
        else
        {
            item.selectedSprite.gameObject.SetActive(false);
        }
    }

     
    public override void change(object source, int type)
    {
        base.change(source, type);
        //donation 捐献按钮
        if (type == NGUITools.CHANGE_DONATION)
        {
            int num = tool.getNum();
            // Donation needs a positive slider value; 0 or less does nothing.
            if (num <= 0)
            {
                return; 
            }
            donationSoldier(num);
        }
        else if (type == NGUITools.CHANGE_SELECTED) // 兵种选择
        {
            NGUI_buttonBase buttonBase = source as NGUI_buttonBase ;
            // Clicking the row that is already selected is ignored. Otherwise the highlight moves,
            // and the slider maximum and owned count are recomputed for the new type.
            if(currentItem != buttonBase.gameObject)
            {
                currentSoldier = buttonBase.data as Soldier;
                WindowArmySelectItem item = currentItem.GetComponent<WindowArmySelectItem>();
                item.selectedSprite.gameObject.SetActive(false);
                currentItem = buttonBase.gameObject;
                WindowArmySelectItem item2 = currentItem.GetComponent<WindowArmySelectItem>();
                item2.selectedSprite.gameObject.SetActive(true);
                Soldier s = Player.self.getManorBases().getSoldier(currentSoldier.getSid());
                int num = 0;
                if (s != null)
                {
                    num = s.getNums();
                }
                tool.setMax(num);
                curhave.text = Translator.trans("WindowUnionArmy_curHave", num .ToString() );
            }
        }
        else if (type == NGUITools.CHANGE_GROUP_STATE)// 组状态 左右切换
        {
            NGUI_buttonBase buttonBase = source as NGUI_buttonBase ;
             // button1 shows the left panel and button2 the right; each acts only while the other
             // panel is the visible one.
             if(this.button1 == buttonBase.gameObject)
             {
                 if(NGUITools.GetActive(this.rightGroup))
                 {
                     showGroup(true, false);
                 }
             }
             else if(this.button2 == buttonBase.gameObject)
             {
                 if(NGUITools.GetActive(this.leftGroup))
                 {
                     showGroup(false, true);
                 }
             }
        }
        else if (type == NGUITools.CHANGE_TROOP)
        {
            // The army is stored first because the confirm callback troop reads currentArmy.
            currentArmy = ((NGUI_buttonBase)source).data as Army;
            Alert.show(Alert.ALERT, "@WindowUnionArmyFight_troop", new Alert.YesFun(this.troop), Alert.OK, Alert.CANCLE);
        }
        //查看联合进攻
        else if (type == NGUITools.CHANGE_LOOK_UNION_FIGHT)
        {
            Debug.Log("nothing happened");
        }
    }

	
    /**
     * 捐献兵
     */
    private void donationSoldier(int num)
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer requestParam = new ByteBuffer();
        // Request layout is the DONATION_SOLDIER byte, the soldier sid as a short and the amount
        // as an int. The amount also rides on the event for use in the reply.
        requestParam.writeByte(UnionPortDef.DONATION_SOLDIER);
        requestParam.writeShort(currentSoldier.getSid());
        requestParam.writeInt(num);
        ActionEvent action = new ActionEvent(this, "donationSoldier");
        action.setTemp(num);
        DataAccessHandler.instance.access(TcpManager.connect, MessageDef.UNION, requestParam, action);
    }
     
    /**
     * 初始化公会武将列表
     */
    private void initRightGroup()
    {
        TransformKit.destroyChilds(rightContent);
        // taskItems is dropped together with the destroyed rows, so the timer cannot tick rows
        // that no longer exist.
        taskItems = null;
        curArmy.text = Translator.trans("WIndowUnionArmy_armyTask", "0", Player.self.getManorBases().getUnion().getMaxArmyNum().ToString());
        if (armyQueue == null)
        {
            return;
        }
        Army[] armys = armyQueue.getArmies();
        if (armys == null || armys.Length <= 0)
        {
            return;
        }
        // taskItems is cleared above with the destroyed rows and rebuilt here only when at least
        // one army exists; with an empty queue it stays null.
        taskItems = new List<WindowArmyTaskItem>();
        int num = 0;
        for (int i = 0; i < armys.Length; i++)
        {
            // Null slots are skipped and num counts only real armies, so row names stay
            // contiguous. A queue holding two armies shows 2 out of the union maximum.
            if (armys[i] == null)
            {
                continue;
            }
            GameObject obj = ResourceManager.instance.creatGameObject(ResourceManager.SCENES_PATH + "windows/army/WindowArmyTaskItem");
            obj.transform.parent = rightContent;
            obj.transform.localPosition = new Vector3(0, 0, -10);
            obj.transform.localScale = Vector3.one;
            obj.name = num.ToString("D6");
            WindowArmyTaskItem item = obj.GetComponent<WindowArmyTaskItem>();
            item.setData(armys[i]);
            taskItems.Add(item);
            num++;
        }
        curArmy.text = Translator.trans("WIndowUnionArmy_armyTask",num.ToString() , Player.self.getManorBases().getUnion().getMaxArmyNum().ToString());
        rightContent.GetComponent<UIGrid>().repositionNow = true;
    }
    /**
     * 获取军队
     */
    private void getUnionArmyInfo()
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer requestParam = new ByteBuffer();
        requestParam.writeByte(UnionPortDef.GET_UNION_ARMYINFO);
        ActionEvent action = new ActionEvent(this, "getUnionArmyInfo");
        DataAccessHandler.instance.access(TcpManager.connect, MessageDef.UNION, requestParam, action);
    }
    /**
     * 撤销出军
     */
    private void troop()
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer requestParam = new ByteBuffer();
        requestParam.writeByte(ArmyPortDef.TROOP);
        // The army id is sent as a single byte.
        requestParam.writeByte(currentArmy.getId());
        ActionEvent action = new ActionEvent(this, "troop");
        // The army travels on the event, so the reply removes it by id even if currentArmy changes
        // in the meantime.
        action.setTemp(currentArmy);
        DataAccessHandler.instance.access(TcpManager.connect, MessageDef.ARMY, requestParam, action);
    }
    public void action(ActionEvent actionEvent)
    {
        string type = (string)actionEvent.action;
        if (type == "donationSoldier")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer buff = actionEvent.parameter as ByteBuffer;
                // On true the donation is applied locally: the player loses num of the type, a new
                // Soldier with that count is added to the union, and the left list is rebuilt. The
                // type is taken from currentSoldier as it stands when the reply arrives.
                if (buff.readBoolean())
                {
                    int num = (int)actionEvent.getTemp();
                    Player.self.getManorBases().reduceSoldier(currentSoldier.getSid(), num);
                    Soldier soldier = Soldier.factory.newSample(currentSoldier.getSid()) as Soldier;
                    soldier.setNums(num);
                    Player.self.getManorBases().getUnion().addSoldier(soldier);
                    Tips.show("@UnionContrMsg0");
                    initUnionSoldier();
                }
            }
            else
            {
                DataAccessException bbe = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(bbe);
            }
        }
        else if (type == "getUnionArmyInfo")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer buff = actionEvent.parameter as ByteBuffer;
                // The queue is parsed only when the leading boolean is true.
                if (buff.readBoolean())
                {
                    armyQueue.bytesRead(buff);
                    initRightGroup();
                }
            }
            else
            {
                DataAccessException bbe = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(bbe);
            }
        }
        else if (type == "troop")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer buff = actionEvent.parameter as ByteBuffer;
                // The reply holds one or two booleans. A true first value means the withdrawal
                // succeeded: the army is removed locally, with the union passed along, and the
                // left list is refreshed. A false first value is followed by a second boolean
                // that, when true, precedes a fresh queue. The right panel is rebuilt in every
                // case where the transport succeeded.
                if (buff.readBoolean())
                {
                    int id = (actionEvent.getTemp() as Army).getId();
                    armyQueue.removeArmy(id, Player.self.getManorBases().getUnion());
                    initUnionSoldier();
                }
                else if (buff.readBoolean())
                {
                    armyQueue.bytesRead(buff);
                }
                initRightGroup();
            }
            else
            {
                DataAccessException bbe = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(bbe);
            }
        }
    }

    public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "updateArmyTask")
        {
            if (taskItems == null)
            {
                return;
            }
            bool upArmy = false;
            for (int i = 0; i < taskItems.Count; i++)
            {
                // Every row is updated even after one reports completion, so no row misses its
                // tick.
                if (taskItems[i].update())
                {
                    upArmy = true;
                }
            }
            //出征完成、回城完成需要更新公会军队信息
            if (upArmy)
            {
                // At most one reload is sent per tick, however many rows finished.
                getUnionArmyInfo();
            }
        }
    }

    void OnDestroy()
    {
        // Removing the timer event stops onTimer from being called on a destroyed window.
        TimerCenter.timerCenter.removeEvent(timerEvent);
    }
}
