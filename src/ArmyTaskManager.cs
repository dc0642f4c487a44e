/// <summary>
/// Keeps the client's copy of the player's marching army queue and sends every army-related request
/// to the server through DataAccessHandler, each tagged with an ActionEvent name that action()
/// matches when the reply arrives. The single lazily created instance needs init() before use: it
/// creates the queue, listens to PlayerPort and registers a one-second timer. onTimer looks for
/// armies that have arrived and requests updates, with _state held at 1 until that reply comes
/// back. Replies rewrite the ArmyQueue and the player's soldiers, gold, ginger and money, and all
/// but one early-return path end by broadcasting change 3043 to listeners.
/// </summary>
public class ArmyTaskManager : ChangeListenerList, ActionListener, TimerListener
{
    /// <summary>
    /// Backing field for the singleton, created on the first read of instance; creating it does not
    /// run init().
    /// </summary>
    private static ArmyTaskManager _instance;
    /// <summary>
    /// Minimum union level for attacking a castle or king castle; checked in attackBases and also
    /// shown when the server answers an attack with result 13.
    /// </summary>
    public static int ATTACK_BASE_CASTLE_LIMIT = 2;

    /// <summary>
    /// Null until init(); action() replaces it with a fresh empty queue when the server reports no
    /// queue data or a garrison cancel fails, so callers should fetch it again rather than keep a
    /// reference.
    /// </summary>
    private ArmyQueue _armyQueue;
    /// <summary>
    /// Base chosen on the map, for example by BasesView.OnClick; attackBases reads it and does
    /// nothing while it is null.
    /// </summary>
    private Bases _targetBase;
    private TimerEvent _timerEvent;
    /// <summary>
    /// Army id remembered by attackCancel and garrisonCancel; the attackCancel reply uses it to
    /// remove that army locally.
    /// </summary>
    private int _cancelArmyId;
    /// <summary>
    /// 0 when idle, 1 while a requestUpdateArmy reply is pending; onTimer skips its scan while it
    /// is 1.
    /// </summary>
    private int _state;
    /// <summary>
    /// Cost stored by detectArmy and deducted from manor money only when the detect reply succeeds,
    /// then reset to 0.
    /// </summary>
    private int needMondy = 0;
    /// <summary>
    /// Reply buffer held between receiving a boss battle result and the moment SceneBattle has
    /// loaded and can take it.
    /// </summary>
    private ByteBuffer _data;
    private int bosType;

    /// <summary>
    /// Passed as the type argument to WindowBasesInfo.SetData in the getBasesInfo reply.
    /// </summary>
    public const int SHOW_BASE_INFO = 1;//族徽显示队列消息
    public const int ARMY_QUEUE_CHANGE = 2;//队列状态变化

    /// <summary>
    /// Private so that the instance property is the only way to get the manager.
    /// </summary>
    private ArmyTaskManager()
    {
    }

    /// <summary>
    /// Call once before any queue-related method; dispose() removes the listener and timer added
    /// here.
    /// </summary>
    public void init()
    {
        // Starting at 0 lets the first timer tick scan the queue.
        _state = 0;
        _armyQueue = new ArmyQueue();
        PlayerPort.instance.addListener(this);
        // Fires every 1000 ms with the action name onTimer checks for.
        _timerEvent = new TimerEvent(this, "updateArmyTask", 1000);
        TimerCenter.timerCenter.addEvent(_timerEvent);
    }

    public void setTargetBase(Bases bases)
    {
        _targetBase = bases;
    }

    public Bases getTargetBase()
    {
        return _targetBase;
    }

    public ArmyQueue getArmyQueue()
    {
        return _armyQueue;
    }

    public static ArmyTaskManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ArmyTaskManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns true when a garrisoned army in the queue targets the same x and y as the given
    /// resource base; returns false before init() has created the queue.
    /// </summary>
    public bool isGarrison(ResourceBases bases)
    {
        if (_armyQueue == null)
        {
            return false;
        }

        Army[] armyList = _armyQueue.getArmies();
        // Bounded by getArmyLength rather than the array's Length; null slots are skipped.
        for (int i = 0; i < _armyQueue.getArmyLength(); i++)
        {
            if (armyList[i] == null || !armyList[i].isGarrison())
            {
                continue;
            }

            // Matched by coordinates only, so any garrisoned army at that grid point counts.
            if (armyList[i].getTargetX() == bases.getX() && armyList[i].getTargetY() == bases.getY())
            {
                return true;
            }
        }
        return false;
    }

    //获取行军队列
    public void requestArmyTask()
    {
        // No loading window is opened here; the reply either reloads the queue or empties it.
        ByteBuffer data = new ByteBuffer();
        data.writeByte(8);
        ActionEvent actionEvent = new ActionEvent(this, "requestArmyTask");
        DataAccessHandler.instance.access(TcpManager.connect, 1002, data, actionEvent);
    }

    //攻击其他城市
    public void attackBases(Army army)
    {
        // Without a target base chosen first through setTargetBase the call quietly does nothing.
        if (_targetBase == null)
        {
            return;
        }

        if (army.isNull())
        {
            Alert.show("@alert", "@window army error1");
            return;
        }

        // Checks depend on the base type: castles need a player union, no foreign protection
        // period and a high enough union level; manors only get the ginger prompt; every other
        // type also checks checkGoto and checkGarrison.
        int type = _targetBase.getType();
        if (type == Bases.BASE_KINGCASTLE || type == Bases.BASE_CASTLE)
        {
            //王城中立区域时间内我方城市不能进行攻打
            CastleBases castleBases = (CastleBases)_targetBase;
            // A player whose manor has no union name gets err9 and nothing is sent.
            if (TextKit.isNullOrEmpty(Player.self.getManorBases().getUnionName()))
            {
                Alert.show("@alert", "@window army task err9");
                return;
            }
            // During the castle's protection time only a player of the owning union passes this
            // check; everyone else gets err11.
            if (castleBases.isInProtectedTime(TimeKit.getSecondTime()) && castleBases.getUnionName() != Player.self.getManorBases().getUnionName())
            {
                Alert.show("@alert", "@window army task err11");
                return;
            } else
            if (Player.self.getManorBases().getUnion().getLevel() < ATTACK_BASE_CASTLE_LIMIT)
            {
                Alert.show("@alert", Translator.trans("window army task err13", ATTACK_BASE_CASTLE_LIMIT.ToString()));
                return;
            }
        }
        else if (type == Bases.BASE_MANOR)
        {
            if (Player.self.getGinger() < GingerConsumeKit.GINGER_CONSUME2)
            {
                // The alert offers buying ginger through YesFun, but there is no return, so the
                // attack below is still sent.
                Alert.show("@alert", "@window army task err15", YesFun, "@ok", "@cancle");
            }
        }
        else
        {   
            // If checkGoto reports these coordinates, err4 is shown and the request is dropped.
            if (_armyQueue.checkGoto(_targetBase.getX(), _targetBase.getY()))
            {
                Alert.show("@alert", "@window army task err4");
                return;
            }
            if (Player.self.getGinger() < GingerConsumeKit.GINGER_CONSUME2)
            {
                Alert.show("@alert", "@window army task err15", YesFun, "@ok", "@cancle");
            }
            if (_armyQueue.checkGarrison(_targetBase.getX(), _targetBase.getY()))
            {
                Alert.show("@alert", "@window army task err5");
                return;
            }
        }
        // Applies to every base type: targets that checkIsMyBases reports get desc8 and no
        // request.
        if (_armyQueue.checkIsMyBases(_targetBase.getX(), _targetBase.getY()))
        {
            Alert.show("@alert", "@window army task desc8");
            return;
        }

        // The loading window stays up until action() closes it as its first step.
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(7);
        // The target must be set on the army before bytesWrite so it goes out in the serialized
        // army.
        army.setBases(_targetBase);
        army.bytesWrite(data);
        ActionEvent actionEvent = new ActionEvent(this, "attackBases");
        DataAccessHandler.instance.access(TcpManager.connect, 1002, data, actionEvent);
    }

    /**
     * 神龙出战
     */
    public void attackBoss(Army army, int sid, int type)
    {
        if (army.isNull())
        {
            Alert.show("@alert", "@window army error1");
            return;
        }

        WindowLoadingManager.OpenLoading();
        // Remembers the type passed in for this boss request.
        this.bosType = type;
        ByteBuffer data = new ByteBuffer();
        data.writeByte(3);
        // The boss sid goes out as a short after the subcommand byte, followed by the army.
        data.writeShort(sid);
        army.bytesWrite(data);
        ActionEvent actionEvent = new ActionEvent(this, "attackBoss");
        DataAccessHandler.instance.access(TcpManager.connect, 1036, data, actionEvent);
    }

    public void attackUnionBoss(Army army, object obj)
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(UnionPortDef.ATTACK_UNIONBOSS);
        // obj must be a LongMonster or the cast throws; its sid is written as a short.
        data.writeShort(((LongMonster)obj).getSid());
        army.bytesWrite(data);
        ActionEvent actionEvent = new ActionEvent(this, "attackUnionBoss");
        DataAccessHandler.instance.access(TcpManager.connect, 1016, data, actionEvent);
    }

    /**
     * 攻打某个坐标点
     * @param army
     * @param targetX   //目标点的X坐标
     * @param targetY	//目标点的Y坐标
     */
    public void attackByXY(Army army, int targetX, int targetY)
    {
        if (army.isNull())
        {
            Alert.show("@alert", "@window army error1");
            return;
        }
        if (Player.self.getGinger() < GingerConsumeKit.GINGER_CONSUME2)
        {
            // As in attackBases, the alert does not stop the request.
            Alert.show("@alert", "@window army task err15", YesFun, "@ok", "@cancle");
        }

        if (_armyQueue.checkGarrison(targetX, targetY))
        {
            Alert.show("@alert", "@window army task err5");
            return;
        }
        if(_armyQueue.checkIsMyBases(targetX, targetY) == true)
        {
            Alert.show("@alert", "@window army task desc8");
            return;
        }

        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(7);
        army.setTargetX(targetX);
        army.setTargetY(targetY);
        army.bytesWrite(data);
        ActionEvent actionEvent = new ActionEvent(this, "attackBases");
        DataAccessHandler.instance.access(TcpManager.connect, 1002, data, actionEvent);
    }

    /// <summary>
    /// Confirm callback of the not-enough-gold alert in SureBuyGinger.
    /// </summary>
    private void RechargFunction()
    {
        WindowManager.openWindow("WindowRecharge");
    }

    /// <summary>
    /// Confirm callback for buying ginger; gingerCount indexes GOLD_CONSUME10, so the price rises
    /// with each purchase made the same day.
    /// </summary>
    private void SureBuyGinger()
    {
        int gingerCount = Player.self.getGingerCount();
        // Same day as the last recorded purchase: check gold, then the VIP daily cap, before
        // sending.
        if (DateKit.isInSameDay(TimeKit.getSecondTime(), Player.self.getGingerTime()))
        {
            if (Player.self.getGold() < GoldConsumeKit.GOLD_CONSUME10[gingerCount])
            {
                // Shortfall shown to the player, e.g. a price of 50 with 30 gold shows "20".
                string Gold = (GoldConsumeKit.GOLD_CONSUME10[gingerCount] - Player.self.getGold()).ToString();
                Alert.show("@windowGoodsMoneyErrorTitle", Translator.trans("BuildUpError1_1", Gold), RechargFunction, "@windowGoRecharge", "@cancle");
            }
            else
            {
                // The daily cap comes from VipFunction for the player's VIP level; at or above it
                // only a tip is shown.
                if (Player.self.getGingerCount() < VipFunction.getMaxCount(VipFunction.maxCountType_ginger, Player.self.getVipLevel()))
                {
                    WindowLoadingManager.OpenLoading();
                    ByteBuffer data = new ByteBuffer();
                    data.writeByte(1);
                    ActionEvent actionEvent = new ActionEvent(this, "ShowBuyGinger");
                    DataAccessHandler.instance.access(TcpManager.connect, 1026, data, actionEvent);
                }
                else
                {
                    Tips.show("@WindowGingerExceededNumber");
                }
            }
        }
        else
        {
            WindowLoadingManager.OpenLoading();
            // A new day resets the local count and time and sends the purchase without the gold or
            // cap check.
            Player.self.setGingerCount(0);
            Player.self.setGingerTime(TimeKit.getSecondTime());
            ByteBuffer data = new ByteBuffer();
            data.writeByte(1);
            ActionEvent actionEvent = new ActionEvent(this, "ShowBuyGinger");
            DataAccessHandler.instance.access(TcpManager.connect, 1026, data, actionEvent);
        }
    }

    /// <summary>
    /// Confirm callback of the not-enough-ginger alerts; shows the price of the next purchase and
    /// chains to SureBuyGinger.
    /// </summary>
    private void YesFun()
    {
        int gingerCount = Player.self.getGingerCount();
        // A count at or past the end of the price table means no further purchase is offered,
        // which also keeps the index below in range.
        if (gingerCount >= GoldConsumeKit.GOLD_CONSUME10.Length)
        {
            Alert.show("@alert", Translator.trans("Window Player buy vigor error1", GoldConsumeKit.GOLD_CONSUME10.ToString()));
        }
        else
        {
            Alert.show("@WindowGingerTitle",
            Translator.trans("buyVigorDesc", GoldConsumeKit.GOLD_CONSUME10[gingerCount].ToString()),
            SureBuyGinger, "@ok", "@cancle");
        }
    }

    /// <summary>
    /// Sends the same request as an attack, but here a ginger shortage stops the call; the reply is
    /// handled under "attackBases".
    /// </summary>
    public void assistUnion(Army army, int targetX, int targetY)
    {
        if (Player.self.getGinger() < GingerConsumeKit.GINGER_CONSUME2)
        {
            Alert.show("@alert", "@window army task err15", YesFun, "@ok", "@cancle");
            return;
        }

        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(7);
        army.setTargetX(targetX);
        army.setTargetY(targetY);
        army.bytesWrite(data);
        ActionEvent actionEvent = new ActionEvent(this, "attackBases");
        DataAccessHandler.instance.access(TcpManager.connect, 1002, data, actionEvent);
    }

    public void attackCancel(int id)
    {
        WindowLoadingManager.OpenLoading();
        // Stored so the "attackCancel" reply knows which army to remove.
        _cancelArmyId = id;
        ByteBuffer data = new ByteBuffer();
        data.writeByte(9);
        data.writeByte(id);
        ActionEvent actionEvent = new ActionEvent(this, "attackCancel");
        DataAccessHandler.instance.access(TcpManager.connect, 1002, data, actionEvent);
    }

    public void attackSpeedUp(int id)
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        data.writeByte(9);
        data.writeByte(id);
        // The reply, when successful, carries the gold cost and then a full queue.
        ActionEvent actionEvent = new ActionEvent(this, "attackSpeedUp");
        DataAccessHandler.instance.access(TcpManager.connect, 1002, data, actionEvent);
    }

    public void attackBattleCityCancel(int id)
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        // Sent on channel 1022 instead of 1002; a true reply carries a new queue.
        data.writeByte(6);
        data.writeByte(id);
        ActionEvent actionEvent = new ActionEvent(this, "attackBattleCityCancel");
        DataAccessHandler.instance.access(TcpManager.connect, 1022, data, actionEvent);
    }

    /// <summary>
    /// Reloads the manor's soldiers and wounded; action() also calls it after attack result 2 and
    /// after each army update.
    /// </summary>
    public void getArmySoldier()
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        data = new ByteBuffer();
        data.writeByte(SceneMissionPortDef.ARMY_INFO_GET);
        ActionEvent actionEvent = new ActionEvent(this, "getArmySoldier");
        DataAccessHandler.instance.access(TcpManager.connect, 1006, data, actionEvent);
    }

    /// <summary>
    /// Sent by onTimer for an arrived army; no loading window is opened, and the reply clears
    /// _state.
    /// </summary>
    public void requestUpdateArmy(int id)
    {
        ByteBuffer data = new ByteBuffer();
        data = new ByteBuffer();
        data.writeByte(10);
        data.writeByte(id);

        ActionEvent actionEvent = new ActionEvent(this, "requestUpdateArmy");
        DataAccessHandler.instance.access(TcpManager.connect, 1002, data, actionEvent);
    }

    public void detectArmy(int targetX, int targetY, int needMoney)
    {
        
        // Opens "WindowLoading" through WindowManager; the CloseLoading call at the start of
        // action() is the only close in this class.
        WindowManager.openWindow("WindowLoading");
        this.needMondy = needMoney;
        ByteBuffer data = new ByteBuffer();
        data = new ByteBuffer();
        data.writeByte(11);
        data.writeInt(targetX);
        data.writeInt(targetY);

        ActionEvent actionEvent = new ActionEvent(this, "detectArmy");
        DataAccessHandler.instance.access(TcpManager.connect, 1002, data, actionEvent);
    }

    /// <summary>
    /// The reply is passed to the WindowBasesInfo window, which must already be open; BasesView
    /// opens it before calling this.
    /// </summary>
    public void getBasesInfo(int targetX, int targetY)
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        data = new ByteBuffer();
        data.writeByte(12);
        data.writeInt(targetX);
        data.writeInt(targetY);

        ActionEvent actionEvent = new ActionEvent(this, "getBasesInfo");
        DataAccessHandler.instance.access(TcpManager.connect, 1002, data, actionEvent);
    }

    public void garrisonCancel(int id)
    {
        WindowLoadingManager.OpenLoading();
        _cancelArmyId = id;
        ByteBuffer data = new ByteBuffer();
        data.writeByte(13);
        data.writeByte(id);
        ActionEvent actionEvent = new ActionEvent(this, "garrisonCancel");
        DataAccessHandler.instance.access(TcpManager.connect, 1002, data, actionEvent);
    }

    /// <summary>
    /// Channel 1017 request for a mail body; the reply arrives compressed and is handled under
    /// "type_read".
    /// </summary>
    public void SeeMail(byte type, short size, long uid)
    {
        ByteBuffer data = new ByteBuffer();
        data.writeByte(12);
        data.writeByte(type);
        data.writeShort(size);
        data.writeLong(uid);

        ActionEvent actionEvent = new ActionEvent(this, "type_read");
        DataAccessHandler.instance.access(TcpManager.connect, 1017, data, actionEvent);
    }

    /// <summary>
    /// Central reply handler: closes loading, then matches the action name. On success parameter is
    /// a ByteBuffer read in the server's field order; on failure it is a DataAccessException.
    /// </summary>
    public void action(ActionEvent actionEvent)
    {
        WindowLoadingManager.CloseLoading();
        string action = (string)actionEvent.action;
        if (action == "requestArmyTask")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
                // False means the server has no queue, so the local one is replaced with an empty
                // queue.
                bool hasData = data.readBoolean();
                if (hasData)
                {
                    _armyQueue.bytesRead(data);
                }
                else
                {
                    _armyQueue = new ArmyQueue();
                }
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Log.error("requestArmyTask is error,message=" + dae.Message, dae);
            }
        }
        else if (action == "attackBases")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
                int result = data.readByte();
                Log.debug("result=" + result);
                // Result 0 is success: ginger is charged locally, the sent army is read back, its
                // soldiers leave the manor, and it joins the queue under the VIP army cap.
                if (result == 0)
                {
                    Player.self.setGinger(Player.self.getGinger() - GingerConsumeKit.GINGER_CONSUME2);
                    Army army = new Army();
                    army.bytesRead(data);
                    Player.self.getManorBases().reduceSoldier(army);
                    _armyQueue.addArmy(army, VipFunction.getMaxCount(VipFunction.maxCountType_army, Player.self.getVipLevel()));
                    Tips.show("@window army task desc1");
                    WindowManager.setWindowAllOpen();
                    WindowManager.closeWindow("WindowArmy", true);
                    // Flag read by WindowUIButtonGroup.
                    WindowUIButtonGroup.marching1 = true;
                }
                else
                {
                    // Returns early, so the change 3043 broadcast at the end of action() is
                    // skipped for this result.
                    if (result == 13)
                    {
                        Alert.show("@alert", Translator.trans("window army task err13", ATTACK_BASE_CASTLE_LIMIT.ToString()));
                        return;
                    }
                    // Results 1 to 3 first resync state (queue, soldiers, world map), then every
                    // nonzero result shows its keyed alert, e.g. result 4 gives "@window army task
                    // err4".
                    if (result == 1)
                    {
                        requestArmyTask();
                    }
                    else if (result == 2)
                    {
                        getArmySoldier();
                    }
                    else if (result == 3)
                    {
                        WindowManager.setWindowAllOpen();
                        WindowManager.closeWindow("WindowArmy", true);
                        WindowWorldBackGround windowWorldTmp = (WindowWorldBackGround)WindowManager.getWindow("WindowWorldBackGround");
                        windowWorldTmp.requestData();
                    }
                    Alert.show("@alert", "@window army task err" + result);
                }
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Tips.show(dae.Message);
            }
        }
        else if (action == "attackBoss")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
                // Field order: boss sid as long, damage, remaining fight chances, then soldiers
                // and wounded; the rest stays for the battle scene.
                long sid = data.readLong(); 
                int hurt = data.readInt();
                int chance = data.readInt();
                Player.self.setFightTime(chance);
                // The damage dealt is also passed to incrExp.
                Player.self.incrExp(hurt, 1);
                WindowMagicDragon.hertMsg = Translator.trans("WindowMagicDragon_back", sid.ToString(), hurt.ToString());
                Player.self.getManorBases().bytesReadSoldiers(data);
                Player.self.getManorBases().bytesReadWoundeds(data);

                // The same buffer, already read past the soldier data, is handed to the scene by
                // goSceneBattleHandler once it loads.
                _data = data;
                SceneManager.run("SceneBattle", goSceneBattleHandler);
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Tips.show(dae.Message);
            }
        }
        else if (action == "attackUnionBoss")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
                Player.self.incrFightLongCount();
                
                _data = data;
                SceneManager.run("SceneBattle", goSceneBattleHandler1);
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                NetErrorManager.Instance.NetErrorPrograss(dae);
            }
        }
        else if (action == "attackCancel")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
                bool result = data.readBoolean();
                if (result)
                {
                    // True removes the stored army locally using the manor bases; false means the
                    // buffer carries a queue to reload instead.
                    _armyQueue.removeArmy(_cancelArmyId, Player.self.getManorBases());
                }
                else
                {
                    // 往下读数据
                    _armyQueue.bytesRead(data);
                }
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Log.error("attackBases is error,message=" + dae.Message, dae);
            }
        }
        else if (action == "attackSpeedUp")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
                bool result = data.readBoolean();
                if(result){
                    // The cost int precedes the queue data, so it must be read first.
                    int goldCost = data.readInt();
                    _armyQueue.bytesRead(data);
                    Player.self.decrGold(goldCost);
                }
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Log.error("attackBases is error,message=" + dae.Message, dae);
            }
        }
        else if (action == "getArmySoldier")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);

                Player.self.getManorBases().bytesReadSoldiers(data);
                Player.self.getManorBases().bytesReadWoundeds(data);
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Log.error("getArmySoldier is error,message=" + dae.Message, dae);
            }
        }
        else if (action == "requestUpdateArmy")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
                bool hasAward = data.readBoolean();
                if (hasAward)
                {
                    int awardSampleId = data.readUnsignedShort();
                    // The unsigned-short sample id picks the Award type from the factory, which
                    // then reads its own data and is applied to the player.
                    Award award = (Award)Award.factory.newSample(awardSampleId);
                    award.bytesRead(data);
                    award.award(Player.self, 0);
                    string awardView = award.toString();
                    if(awardView != null && awardView.Length > 0){
                        Tips.show(award.toString());
                    }
                }
                // The queue follows the optional award, so the award must be read first even when
                // absent from the flag.
                _armyQueue.bytesRead(data);

                getArmySoldier();
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Log.error("requestUpdateArmy is error,message=" + dae.Message, dae);
            }
            // Cleared on success and failure alike so the timer scan resumes.
            _state = 0;
        }
        else if (action == "detectArmy")
        {
            if (actionEvent.isOK())
            {
                // Money is deducted only after the server accepts the detection.
                Player.self.getManorBases().decrMoney(needMondy, 0);
                this.needMondy = 0;
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
				long uid = data.readLong();
                // The returned uid is fetched as a type 2 mail with size 0 through SeeMail.
                SeeMail((byte)2,(short)0,uid);
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Log.error("detectArmy is error,message=" + dae.Message, dae);
            }
        }
        else if (action == "getBasesInfo")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
                // Gets the existing window rather than opening one.
                WindowBasesInfo window = (WindowBasesInfo)WindowManager.getWindow("WindowBasesInfo");
                window.SetData(this,SHOW_BASE_INFO,data);
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Log.error("detectArmy is error,message=" + dae.Message, dae);
            }
        }
        else if (action == "garrisonCancel")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
                bool result = data.readBoolean();
                if (result)
                {
                    Log.debug("garrisonCancel success!");
                    _armyQueue.bytesRead(data);
                }
                else
                {
                    //放弃驻守，会丢失所有队列。
                    Log.debug("garrisonCancel failed!");
                    _armyQueue = new ArmyQueue();
                }
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Log.error("garrisonCancel is error,message=" + dae.Message, dae);
            }
        }
        else if (action == "type_read")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
                // The whole reply is decompressed; its first unsigned byte is the mail type, and
                // only the two detect types open a window.
                byte[] temp = ZIPUtil.Decompress(data.toArray());
                data = new ByteBuffer(temp);
                int mailType = data.readUnsignedByte();
                Mail mail = new Mail();
                if (mailType == Mail.type_log_detect)
                {
                    mail = new DetectLogMail();
                    mail.bytesRead(data);
                    DetectLogMail detectLogMail = (DetectLogMail)mail;
                    WindowMail_SeeSurvey window = (WindowMail_SeeSurvey)WindowManager.openWindow("WindowMail_SeeSurvey", WindowManager.getWindow("WindowUI"));
                    window.setMail(detectLogMail);
                }
                else if (mailType == Mail.type_log_resourceDetect)
                { // 探查资源地信息通知
                    mail = new ResourceDetectLogMail();
                    mail.bytesRead(data);
                    ResourceDetectLogMail resourceDetectLogMail = (ResourceDetectLogMail)mail;
                    WindowMail_ResourceSurvey window = (WindowMail_ResourceSurvey)WindowManager.openWindow("WindowMail_ResourceSurvey", WindowManager.getWindow("WindowUI"));
                    window.setMail(resourceDetectLogMail);
                }
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
            }
        }
        else if (action == "attackBattleCityCancel")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
                bool result = data.readBoolean();
                if (result)
                {
                    _armyQueue.bytesRead(data);
                }
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Log.error("attackBattleCityCancel is error,message=" + dae.Message, dae);
                Alert.show("@error", dae.Message);
            }
        }
        else if (action == "assistUnion")
        {
            if (actionEvent.isOK())
            {
                ByteBuffer data = (ByteBuffer)(actionEvent.parameter);
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                Log.error("assistUnion is error,message=" + dae.Message, dae);
            }
        }
        else if (action == "ShowBuyGinger")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer data = (ByteBuffer)actionEvent.parameter;
                // Type 0 is success with the new ginger total; 1 and 2 only show tips.
                int type = data.readByte();
                if (type == 0)
                {
                    short newGinger = data.readShort();
                    int ginger = (int)newGinger;
                    Player.self.setGinger(ginger);
                    string str = Translator.trans("WindowPopBuySuccessTitle") + Translator.trans("WindowPopBuyGingerSuccess", ginger.ToString());
                    Tips.show(str);

                    int gingerCount = Player.self.getGingerCount();
                    // Gold is charged at the price for the count before incrGingerCount, e.g.
                    // count 2 charges GOLD_CONSUME10[2] and leaves the count at 3.
                    Player.self.decrGold(GoldConsumeKit.GOLD_CONSUME10[gingerCount]);
                    Player.self.incrGingerCount();
                }
                else if (type == 1)
                {
                    Tips.show("@Curing soldier failed1");
                }
                else if (type == 2)
                { 
                    Tips.show("@WindowGingerExceededNumber");
                }
            }
            else
            {
                DataAccessException dae = (DataAccessException)actionEvent.parameter;
                NetErrorManager.Instance.NetErrorPrograss(dae);
            }
        }
        // Tells listeners the army state may have changed after any handled reply.
        change(this, 3043);
    }

    /// <summary>
    /// Turns event 10004 from PlayerPort into this manager's own change 3043; everything else
    /// passes to the base list.
    /// </summary>
    public override void change(object source, int type)
    {        
        if (type == 10004 && source.GetHashCode() == PlayerPort.instance.GetHashCode())
        {
            change(this, 3043);
        }
        else
        {
            base.change(source, type);
        }
    }

    /// <summary>
    /// Each tick, every arrived army that is not garrisoned triggers an update request; several can
    /// be sent in one tick since the loop keeps going after setting _state.
    /// </summary>
    public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "updateArmyTask")
        {
            if (_state == 1)
            {
                return;
            }

            Army[] armys = _armyQueue.getArmies();
            if (armys == null)
            {
                return;
            }

            for (int i = 0; i < armys.Length; i++)
            {
                if (armys[i] == null)
                {
                    continue;
                }

                // Garrisoned armies stay at their target, so arrival alone does not end them.
                if (armys[i].isArrive(TimeKit.getSecondTime()) && !armys[i].isGarrison())
                {
                    _state = 1;
                    requestUpdateArmy(armys[i].getId());
                }
            }
        }
    }

    /// <summary>
    /// Runs after SceneBattle has loaded for a dragon boss fight; marks the fight reported and the
    /// dragon window for reopening before starting.
    /// </summary>
    void goSceneBattleHandler()
    {
        SceneBattle scene = (SceneBattle)SceneManager.instance.getScene();
        if (!WindowMagicDragon.isReOpen)
        {
            WindowMagicDragon.isReOpen = true;
        }
        FightScene.isReported = true;
       
        scene.setData(this._data);
        scene.fightScene.startFight();
    }
    /// <summary>
    /// Union boss variant; sets WindowDragonTrial.isOpenBattle after the fight starts.
    /// </summary>
    void goSceneBattleHandler1()
    {
        SceneBattle scene1 = (SceneBattle)SceneManager.instance.getScene();     
        scene1.setData(this._data);
        scene1.fightScene.startFight();
        WindowDragonTrial.isOpenBattle = true;
    }

    /// <summary>
    /// Undoes the PlayerPort listener and timer registered in init().
    /// </summary>
    public void dispose()
    {
        PlayerPort.instance.removeListener(this);
        TimerCenter.timerCenter.removeEvent(_timerEvent);
    }
}
