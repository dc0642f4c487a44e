/*
 * Applies server pushes about the local player's state. transmit reads a type byte and dispatches
 * on it. Each case reads its fields in the fixed order the payload uses and writes them into
 * Player.self, its ManorBases, the army queue, activity managers or open windows. Because the
 * class is a ChangeListenerList, some cases then notify listeners with a code from 10001 to 10005
 * so views can refresh. Types with no case are logged and otherwise ignored, and nothing is
 * applied while no player or manor base exists.
 */
using UnityEngine;

public class PlayerPort : ChangeListenerList, TransmitHandler
{
    /// <summary>
    /// Push types, matching the first byte of each payload.
    /// </summary>
    private const int REFRESH_RESOURCES = 1;
	private const int REFRESH_GOLD = 2;
	private const int REFRESH_SOLDIER = 3;
	private const int REFRESH_ARMYQUEUE = 4;
	private const int REFRESH_EXPOLIT = 5;

    private const int REFRESH_PLAYER = 6;
    private const int REFRESH_MAIL_NOTICE = 7;
    private const int REFRESH_TASK_NOTICE = 8;
    
    private const int REFRESH_MUTE = 9;//禁言
    
    private const int REFRESH_BUNLD = 10;//背包

	private const int REFRESH_ENEMY_ARMY = 11;//刷新城防军

	private const int REFRESH_MANORBASESEFFECT = 12;//刷新庄园Effects
	
	private const int REFRESH_FRIENDSNUM = 13;//刷新分享好友人数
	
	private const int REFRESH_VIP = 14;//刷新VIP等级
	
	private const int REFRESH_OPENACTIVITY = 15;//刷新是否开启战斗活动
	
	private const int REFRESH_ENSLAVEEVENT = 16;//刷新奴役事件时间
	
	private const int REFRESH_STALAG = 17;//刷新集中营信息
	
	private const int REFRESH_MASTER = 18;//刷新监狱长信息

    private const int REFRESH_AWARD = 19;  //获得道具
    
    private const int REFRESH_FIGHTSCORE = 20;//刷新战斗力
    
    private const int REFERSH_ACTIVTY = 21;//刷新活动时间信息
    
    private const int REFRESH_RECORD = 22;//刷新侦查纪录

    private const int REVRESH_VIP_SERVER = 23;              //刷新VIP服务

    private const int REFRESH_ALLACTIVITYDATE = 24;     //刷新所以的活动数据

    private const int REFRESH_ARENAINFO = 25;   //刷新竞技场信息

    private const int REFRESH_ARENAFIGHTINFO = 26;//刷新竞技场私人战斗信息


    private static PlayerPort _instance;

    /// <summary>
    /// Private, so the instance property is the only way to obtain the shared object.
    /// </summary>
    private PlayerPort() { }
           
    public static PlayerPort instance
    {
       get
        {
            if (_instance == null)
            {
                _instance = new PlayerPort();
            }
            return _instance;
        }

    }
    
    public void transmit(Connect connect, ByteBuffer data)
    {
        // The type byte is consumed before the player check, so an early return leaves the rest of
        // the buffer unread.
        int type = (int)data.readByte();
        Log.info("PlayerPort recivce data,type=" + type);
        if (Player.self == null || Player.self.getManorBases() == null)
        {
           return;
        }
        switch (type)
        {
            // Five ints in order: money, iron, wood, leather, food; listeners then get 10001.
            case REFRESH_RESOURCES:
                {
                    ManorBases mb = Player.self.getManorBases();
                    mb.setMoney(data.readInt());
                    mb.setIron(data.readInt());
                    mb.setWood(data.readInt());
                    mb.setLeather(data.readInt());
                    mb.setFood(data.readInt());
                    change(this, 10001);
                    break;
                }
            case REFRESH_GOLD:
                {
                    ManorBases mb = Player.self.getManorBases();
                    // Paid gold is read first, then system gold; listeners then get 10002.
                    Player.self.setGold(data.readInt());
                    Player.self.setSystemGold(data.readInt());
                    change(this, 10002);
                    break;
                }
            case REFRESH_SOLDIER:
                {
                    ManorBases mb = Player.self.getManorBases();
                    // Soldiers, wounded and defending army are read back to back, and their order
                    // must follow the payload.
                    Player.self.getManorBases().bytesReadSoldiers(data);
                    Player.self.getManorBases().bytesReadWoundeds(data);
                    Player.self.getManorBases().bytesReadDefendArmy(data);               
                    change(this, 10003);
                    break;
                }
            case REFRESH_ARMYQUEUE:
                {
                    ArmyQueue aq = ArmyTaskManager.instance.getArmyQueue();
                    // When false, the queue is left unchanged but listeners are still told with
                    // 10004.
                    bool isReset = data.readBoolean();
                    if (isReset)
                    {
                        aq.bytesRead(data);
                    }
                    change(this, 10004);
                    break;
                }
            case REFRESH_EXPOLIT:
                {
                    ManorBases mb = Player.self.getManorBases();
                    mb.setExploit(data.readInt());
                    change(this, 10005);
                    break;
                }
            case REFRESH_PLAYER:
                {
                    if (Player.self == null)
                    {
                        Player.self = Player.bytesReadPlayer(data);
                    }
                    else
                    {
                        //获取服务器时间
                        int serverTime = data.readUnsignedShort();
                        // The unsigned short read just above is only skipped over, so the player
                        // fields start at the right offset.
                        Player.self.bytesRead(data);
                    }
                    // Uses the same code 10001 as the resource refresh.
                    instance.change(this, 10001);
                    break;
                }
            case REFRESH_MAIL_NOTICE:
                {
                    // The unread mail count drives the mail badge; the mail window refreshes only
                    // if it is open.
                    int msgCount = data.readUnsignedShort();
                    Tips.show("@window mail get");
                    WindowUI.self.ChangNewMailType(msgCount);

                    NGUI_windowBase window = WindowManager.getWindow("WindowMail");
                    if (window != null)
                    {
                        WindowManager.getWindow("WindowMail").update();
                    }
                    break;
                }
                case REFRESH_MUTE:
                {
                    int muteTime = data.readInt();
                    // checkSend in MessagePort compares this value against the current seconds
                    // time to block chat.
                    Player.self.setMuteTime(muteTime);
                    break;
                }
                case REFRESH_TASK_NOTICE:
                {
                    // The count is read first, then task and daily task data; the task badge
                    // updates only when WindowUI is open.
                    int taskCount = data.readUnsignedShort();

                    Player.self.getManorBases().bytesReadTask(data);
                    Player.self.getManorBases().bytesReadDailyTaskContainer(data);

                    WindowUI window = WindowManager.getWindow("WindowUI") as WindowUI;
                    if (window != null)
                    {
                        window.ChangNewTaskType(taskCount);
                    }                   
                    break;
                }
                case REFRESH_BUNLD://背包
                {
                   
                    Player.self.getBundle().bytesRead(data);
                    break;
                }
                case REFRESH_ENEMY_ARMY:
                {
                    Player.self.getManorBases().bytesReadArmyInfo(data);
                    break;
                }
                case REFRESH_MANORBASESEFFECT:
                {
                    Player.self.getManorBases().bytesReadEffects(data);
                    break;
                }
                case REFRESH_FRIENDSNUM:
                {
                    int fixFriendsNum = data.readUnsignedShort();
                    Player.self.setShareFriendsNums(fixFriendsNum);
                    break;
                }
                case REFRESH_VIP:
                {
                    int viplevel = data.readUnsignedByte();
                    Player.self.setVipLevel(viplevel);

                    if (WindowManager.getWindow("WindowUI") != null)
                    {
                        WindowUI winUI = WindowManager.getWindow("WindowUI") as WindowUI;

                        // The label switches to the recharge text at level 0 or below, or to the
                        // real VIP level when that is positive; otherwise it keeps its current
                        // text.
                        if (Player.self.getVipLevel() <= 0)
                        {
                            winUI.vipLabel.text = Translator.trans("VipButtonRecharge");
                        }
                        else if (Player.self.getReallyVipLevel() > 0)
                        {
                            winUI.vipLabel.text = Translator.trans("vipButtonShowLabel", Player.self.getReallyVipLevel().ToString());
                        }
                    }
                    break;
                }
                case REFRESH_OPENACTIVITY:
                {
                    //开启战斗活动
                    WindowUI winUI = WindowManager.getWindow("WindowUI") as WindowUI;
                    if (winUI != null)
                    {
                        // Resets activityIsShow and shows the open-activity button; this case
                        // reads no payload.
                        WindowUI.activityIsShow = false;
                        WindowUIButtonGroup winBtn = winUI.windowuiButtionGroup;
                        if (winBtn != null)
                        {
                            winBtn.showOpenActivityButton(true);
                        }
                    }
                    break;
                }
                case REFRESH_ENSLAVEEVENT:
                {
                    //奴役活动
                    int time = data.readInt();
                    Player.self.getManorBases().getStalag().setEnslaveEvenRefreshTime(time);
                    // A count byte (0 to 255) follows the refresh time, then that many
                    // unsigned-short sids; a count of 2 reads 4 more bytes.
                    int count = data.readUnsignedByte();
                    int[] sids = new int[count];
                    for (int i = 0; i < count; i++)
                    {
                        sids[i] = data.readUnsignedShort();
                    }
                    Player.self.getManorBases().getStalag().setEnslaveEventSids(sids);
                    break;
                }
                case REFRESH_STALAG:
                {
                    Player.self.getManorBases().getStalag().bytesReadStalagRoles(data);
                    break;
                }
                case REFRESH_MASTER:
                {
                    // A false flag clears the master by storing null.
                    bool isExist = data.readBoolean();
                    if (isExist)
                    {
                        EnemyRole role = new EnemyRole();
                        role.bytesReadMaster(data);
                        Player.self.getManorBases().getStalag().setMaster(role);
                    }
                    else
                    {
                        Player.self.getManorBases().getStalag().setMaster(null);
                    }
                    break;
                }
                case REFRESH_AWARD:
                {
                    // The sid picks the award sample from the factory, which reads its own fields
                    // and is applied to the player with the argument 1 before a tip shows it.
                    int _sid = data.readUnsignedShort();
                    Award award = (Award)Award.factory.newSample(_sid);
                    award.bytesRead(data);
                    award.award(Player.self, 1); 
                    Tips.show(award.toString());
                    break;
                }
                case REFRESH_FIGHTSCORE:
                {
                    int fightScore = data.readInt();
                    Player.self.getManorBases().setFightScore(fightScore);
                    break;
                }
                case REFERSH_ACTIVTY:
                {
                    // One activity date is read and handed to the manager to update.
                    ActivityDate ad = new ActivityDate();
                    ad.bytesRead(data);
                    
                    ActivityDateManager.Instance.updateActivityDate(ad);
                    break;
                }
                case REFRESH_RECORD:
                {
                    // The unread count updates both the badge and ManorBases before the record
                    // list itself is read.
                    Tips.show("@playerRecord_get");
                    int noReadNum = data.readUnsignedByte();
                    WindowUI.self.ChangeRecordNum(noReadNum);
                    Player.self.getManorBases().setNoReadRecord(noReadNum);
                    Player.self.getManorBases().bytesReadRecordList(data);
                    break;
                }
            case REVRESH_VIP_SERVER:
                {
                    // A leading byte of 1 also shows the VIP-service alert; the sid selects the
                    // service sample from the factory.
                    int type0 = data.readUnsignedByte();
                    int sid = data.readUnsignedShort();
                    ActivityService server = (ActivityService)ActivityService.factory.newSample(sid);
                    server.bytesRead(data);
                    Player.self.addActivityServer(server);
                    if (type0 == 1)//获得套餐服务提示
                    {
                        Alert.show(Translator.trans("alert"), Translator.trans("GetVipServer"));
                    }
                    // Time-limited services also push their end time to the main UI when it is
                    // open.
                    if (server is TimeActivityService && WindowManager.getWindow("WindowUI") != null)
                    {
                        WindowUI uiwind = WindowManager.getWindow("WindowUI") as WindowUI;
                        uiwind.setvipEndTime((server as TimeActivityService).getEndTime());
                    }
                    break;
                }
            case REFRESH_ALLACTIVITYDATE:
                {
                    // The whole set of activity dates is parsed by the manager itself.
                    ActivityDateManager.Instance.bytesReadActivityDates(data);
                    break;
                }
            case REFRESH_ARENAINFO:          //刷新竞技场信息
                {
                    Player.self.getManorBases().getArenaInfo().bytesRead(data);
                    break;
                }
            case REFRESH_ARENAFIGHTINFO:        //刷新竞技场私人战斗记录
                {
                    Player.self.getManorBases().getArenaInfo().bytesReadArenaFightInfo(data);
                    break;
                }
        }

    }


 
}
