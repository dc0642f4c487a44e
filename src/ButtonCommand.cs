/// <summary>
/// Members without an explicit value take the previous value plus one, so inserting or reordering a
/// member shifts every later number until the next explicit assignment. Code that stores or
/// compares the number would then see a different command.
/// </summary>
public enum ButtonCommand
{
    //登录界面的数据
    CMD_LOGIN,//登录
    /// <summary>
    /// The first member is 0 and this is 1. The implicit run from here stays far below the explicit
    /// 1002 further down.
    /// </summary>
    CMD_REGISTER,//注册
    CMD_ALERT_OK,
    CMD_ALERT_NO,
    CMD_RE_LOGIN,//重新登录
    CMD_MAIN_ICON_CLICK,//点击主界面上的按钮
    CMD_SELECT_BOY,        // 点击创建角色界面上的 男人
    CMD_SELECT_GIRL,        // 点击创建角色界面上的 女人
    CMD_CREATE_NAME,        // 重新创建一个名称
    CMD_CREATE_ROLE,        // 创建角色
    CMD_BASES_CLICK,        //点击向左向右两个箭头
    CMD_GOTOWORLD,            // 进入游戏
    CMD_CLOSEWINDOW,        //主界面上主菜单上的任何一个，关闭按钮的统一消息
    CMD_SELECT_SUB_TASK_ICON,   // 任务界面上的stun选项
    CMD_TAB_BUTTON,            // 任务步骤切换
    CMD_TAB_BUTTON1, //16/18/6-7 任务的步骤切换见的新接口 为了加小红点
    CMD_TAB_BUTTON2,

    CMD_HELP,                // 帮助按钮
    CMD_PAGE_UP,            // 留言的翻页
    CMD_PAGE_DOWN,
    // ---- mission
    CMD_SELECT_MISSION,     // 选择关卡
    CMD_SELECT_BIG_MISSION, // 选择大关卡
    CMB_POPUP,              // 关卡选择界面上，点击一个小ICON
    CMD_MISSION_ATTACK,     // 出击
    CMD_MISSION_RAIDS,      // 扫荡

    // 队列满了是否购买
    CMD_WINDOWQUEUE_BUYQUEUE,    // 是，否
    // ---  mail
    CMD_WINDOW_MAIL_OPEN, //打开撰写收件箱，发件箱界面
    CMD_WINDOW_MAIL_WRITE, //撰写时收件人中选择查看谁的资料
    CMD_WINDOW_MAIL_CLEAR, //清空邮件内容
    CMD_WINDOW_MAIL_REPLY_WRITE, //回复邮件时点击发送邮件
    CMD_WINDOW_MAIL_DELETE,//删除邮件
    CMD_WINDOW_MAIL_SEEMAIL,//查看信件
    CMD_WINDOW_MAIL_SEND, //发送邮件

    CMD_WINDOW_MAIL_SEEFIGHT_P,       //对象防守一方战斗报告
    CMD_WINDOW_MAIL_SEEFIGHT_C,      //是攻击方战斗报告
    CMD_WINDOW_MAIL_SEESURVEY,       //侦查反馈

    CMD_WINDOW_MAIL_SEEFIGHT_PLAY,       //对象防守一方战斗播报
    CMD_WINDOW_MAIL_SEEFIGHT_REATTACK,   //反击
    CMD_WINDOW_MAIL_SEEFIGHT_REWRITE,    //回复
    CMD_WINDOW_MAIL_SEESURVEY_ATTACK,    //攻击
    //邮件分享玩家战况按钮
    CMD_WINDOW_MAIL_SHARE_BATTLEREPORT_BUTTON,
    // !---- mail

    // 筑城界面事件
    CMD_BUILD_CLICK,                 // 点击一个按钮
    CMD_BUILD_OPEN_DES,              // 当建筑的菜单打开时候，点击说明按钮
    CMD_BUILD_CLOSE_DES,            // 关闭建筑详细介绍
    CMD_BUILD_Science_YANJIU,         // 开始升级科技
    CMD_BUILD_BARRACK_TRAIN,         // 开始训练 兵种
    CMD_BUILD_Science_DESTROY,        //  科技立刻完成
    CMD_BUILD_Science_SPEED,         // 科技升级队列加速
    CMD_BUILD_FOOD_DES,                // 粮食详细介绍
    CMD_BUILD_WOOD_DES,              // 木材详细介绍
    CMD_BUILD_MONEY_DES,            // 金钱详细介绍
    CMD_BUILD_LEATHER_DES,            // 皮革详细介绍
    CMD_BUILD_ESC,                    // 建筑取消
    CMD_BUILD_DELETE,                // 执行建筑拆除
    CMD_BUILD_ADD,                    // 执行新建筑
    CMD_BUILD_UPLEVEL,                // 建筑升级
    CMD_BUILD_SPEEDUPLEVEL,            // 建筑升级加速
    // !---------------
    CMD_BUILD_DELETE_LEVEL_UP,        // 立刻完成

    // for task
    CMD_TARVER_WIN_CLOSE,            // 关闭对象展示窗口
    CMD_WINDOW_TASK_OPEN,            // 任务改变位置出现感叹号之后，点击打开任务窗口

    // for store
    CMD_BUTTON_GOODS,               // 购买商品

    // for ready fight
    CMD_WINDOW_READY_FIGHT_SOLODIER_ADD,    // 填充士兵数量
    CMD_WINDOW_READY_FIGHT_SOLODIER_REDUCE,
    CMD_WINDOW_READY_FIGHT_SOLODIER_MAX,

    // for daily task
    CMD_WINDOW_DAILY_TASK_BUTTON_ITEM_CLICK, // if daily task item is finished then can get rewards
    CMD_WINDOW_DAILY_TASK_HELPBUTTON_ITEM_CLICK,
    CMD_WINDOW_DAILY_TASK_RESET_BUTTON,          // 重新开始

    // for dailog window
    CMD_WINDOW_NORMAL, 
    // for change scene
    CMD_WINDOW_UI_CHANGE_SCENE,
    CMD_WINDOW_UI_CHANGE_MANORSCENE,
    CMD_WINDOW_UI_CHANGE_MAINSCENE,
    //mission scene
    CMD_WINDOW_UI_OPEN_MISSION,
    //for setting
    CMD_WINDOW_UI_OPEN_SETTING,
    CMD_WINDOW_UI_SETTING_REGISTER_USER,
    CMD_WINDOW_UI_SETTING_BACKLOGIN,
    CMD_WINDOW_UI_SETTING_SELECT,
    // for record position
    CMD_WINDOW_UI_RECORD_POSITION_BUTTON,
    // for locate position
    CMD_WINDOW_UI_LOCATE_SELFPOSITION,
    CMD_WINDOW_UI_LOCATE_OTHERPOSITION,
    // for blassing
    CMD_WINDOW_UI_BLASSING_PERSONBUTTON,
    CMD_WINDOW_UI_BLASSING_ARESBUTTON,
    CMD_WINDOW_ui_RECORD_CENTERCOORDINATES,
    // for world click 
    CMD_WINDOW_WORLD_CLICK_XYPOSITION,
    CMD_WINDOW_WORLD_RECORD_POSITION,
    CMD_WINDOW_WORLD_VIEW_RECORDPOSITION,
    CMD_WINDOW_WORLD_VIEW_DELETERECORD,
    CMD_WINDOW_WORLD_MOVE_HOUSE,//地图移城
    // for resource buybutton
    CMD_WINDOW_RESOURCE_BUY_BUTTON,
    //for share
    CMD_WINDOWSERVER_SHARE_BUTTON,
    CMD_WINDOWSERVER_SHARE_WBUTTON,
    CMD_WIDNOWSERVER_SHARE_XBUTTON,
    CMD_WIDNOWSERVER_SHARE_TBUTTON,
    //for invitation
    CMD_WINDOWSIGN_INVIT_BUTTON,        // 打开邀请系统界面
    CMD_WINDOWINVIT_SURECOMPARE_BUTTON, // 绑定好友按钮
    CMD_WINDOWINVIT_GETAWARD_BUTTON,
    CMD_WINDOWINVIT_GETAWARD_BUTTON1,    //邀请系统领取奖励
    CMD_WINDOWINVIT_GETAWARD_BUTTON2,
    CMD_WINDOWINVIT_GETAWARD_BUTTON3,
    CMD_WINDOWINVIT_GETAWARD_BUTTON4,
    CMD_WINDOWINVIT_GETAWARD_BUTTON5,

    // for mission
    CMD_SCENEMISSION_CLOSE_SUBMISSION,
    CMD_WINDOWMISSION_SELECTBOX, //15-3-28日改为点击宝石处的卡片排出战斗顺序

    //for invit   
    CMD_WINDOWINVIT_EVALUATE,
    //for Union Store
    CMD_WINDOWUI_STORE,
    //15-1-19  for break 再次挑战
    CMD_WINDOW_BREAK_REFRESH,
    CMD_WINDOWMISSIONINFO_SWEEP, // 扫荡

    // for army
    CMD_WINDOWARMY_SELECTARMY,
    CMD_WINDOWAEMY_CANCELBUTTON,

    CMD_WINDOWARMY_SELECTITEM,//选择列阵界面的排列方式

    //for recharge
    CMD_WINDOWRECHARGE_VIPBUTTON,
    CMD_WINDOWRECHARGE_SELECTITEM,//点击每个icon打开详情

   
    CMD_WINDOWMISSION_GETAWARD,// for compelet achieve

    // for talen
    CMD_WINDOWPLAYER_RESETTALENT,
    //for union
    CMD_WINDOWUNIONARMY_DONATION,
  
    CMD_WINDOWUNION_ARMY,

    CMD_WINDOWUI_CHARGEBUTTON,//充值统一接口

    // servelist
    CMD_WINDOWSERVERLIST_COLSE,

    //for active
    CMD_WINDOWACTIVE_TARGET,
    CMD_WINDOWACTIVE_OPENTARGET,
    CMD_WINDOWACTIVE_CLOSETARGET, CMD_WINDOWACTIVE_TARGET_AWARDGET,
    /// <summary>
    /// This jumps to 1002 and nothing follows it until the explicit 1989, so the gap is free.
    /// </summary>
    CMD_BUTTON_BOX = 1002,

    //for magic rune
    CMD_WINDOWMAGIC_RUNE_BUYUPORDER = 1989,
    CMD_WINDOWMAGIC_RUNE_BUYUPLEVEL,
    CMD_WINDOWMAGIC_RUNE_UPDATEORDER,
    CMD_WINDOWMAGIC_RUNE_BUYORSTRENGTH,
    CMD_WINDOWMAGIC_RUNE_KNIGHT,
    CMD_WINDOWMAGIC_RUNE_ELF,
    CMD_WINDOWMAGIC_RUNE_SOLDIER,
    CMD_WINDOWMAGIC_RUNE_STRONGTH,
    CMD_WINDOWMAGIC_RUNE,


    CMD_WindowQueues_Barracks_CLICKED1=1998,
    CMD_WindowQueues_Barracks_CLICKED2=1999,

      /// <summary>
      /// This run is 2000, 2001 and 2002, and 2003 is fixed next. A new member between them would
      /// collide with CMD_BEGIN_DICES.
      /// </summary>
      CMD_WINDOW_WIN_RECRUIT=2000,
    CMD_WIDNOW_WIN_AGAIN,
    CMD_WINDOW_WIN_RETURN,

    CMD_BEGIN_DICES = 2003,
    CMD_WindowRewardOver_BUTTON_OK = 2004,
    CMD_WindowQueues_BUILS_CLICKED = 2005,
    CMD_WindowQueues_Altar_CLICKED = 2006,
    CMD_WindowQueues_Sicence_CLICKED = 2007,
    CMD_WindowQueues_Barracks_CLICKED0 = 2008,
    CMD_WindowMagicEffect_BUY = 2009,

      // for tavern
    CMD_TAVERN_DES = 2100,
    CMD_WINDOWPLAY_GETMINWANG = 2101,//活动点击领取的估计

     // for dragon trial
    CMD_WINDOWDRAGONTRIAL_ATTACK = 2120,
    CMD_WINDOWDRAGONTRIAL_OPEN_WINDOW = 2021,

    // for resource
    CMD_WINDOW_Queue_RESOURCE_OPEN = 2998,
    CMD_WINDOW_PLAY_BUY_ENERGY = 2999,

    // for  main UI common button
    CMD_GOTO_CITY = 3000,
    CMD_CLICK_SKILL_AWARD,
    // for player
    CMD_WINDOW_PLAYER_OPEN,
    CMD_WINDOW_PLAYER_BUY_VIGOR,
    CMD_WINDOW_PLAYER_DUKE_HELP,
    CMD_WINDOW_PLAYER_DUKE_UP,
    CMD_WINDOW_PLAYER_CAPTAIN_HELP,
    CMD_WINDOW_PLAYER_CAPTAIN_UP,
    CMD_WINDOW_PLAYER_RENOWN_HELP,
    CMD_WINDOW_PLAYER_RENOWN_UP,
    CMD_WINDOW_PLAYER_FEATS_HELP,
    CMD_WINDOW_PLAYER_FEATS_UP,
    CMD_WINDOW_RENOWN_RENOWN_UP,
    CMD_WINDOW_PLAYER_SKILL_HELP,
    CMD_WINDOW_PLAYER_SKILL_UP,
    CMD_WINDOW_PLAYER_SKILL_MORE_CLOSE,
    CMD_WINDOW_PLAYER_SKILL_MORE_OPEN,
    CMD_WINDOW_UI_RESOURCE_OPEN,
    CMD_WINDOW_DRAG,

    // for ready fight
    CMD_WINDOW_READY_FIGHT_CLOSE,

    CMD_WINDOW_ARMY_ARMING,
    CMD_WINDOW_UI_ARMING,

    CMD_WINDOW_ARMY_CURE_GOLD,
    CMD_WINDOW_ARMY_CURE_MONEY,
    CMD_WINDOW_ARMY_CUREALL_GOLD,
    CMD_WINDOW_ARMY_CUREALL_MONEY,

    CMD_WINDOW_READY_FIGHT_OPEN,
    CMD_WINDOW_READY_FIGHT_MOST,

    CMD_WINDOW_READY_FIGHT_BUZHEN,
    CMD_WINDOW_READY_FIGHT_SET_NUM_SOLDIER,

    //for army angle
    CMD_WINDOW_ARMY_ANGLE_SWITCH,
    CMD_WINDOW_ARMY_CLOSE,
    CMD_WINDOW_SETTING_SAVE,

    // for army task
    CMD_WINDOW_ARMY_TASK_SPEED_UP,
    CMD_WINDOW_ARMY_TASK_CANCLE,
    CMD_WINDOW_ARMY_DETECT,
    CMD_WINDOW_ARMY_ATTACK,
    CMD_WINDOW_ARMY_RETURN,
    CMD_WINDOW_ARMY_GARRISONCANCEL,

    //for battle 
    CMD_WINDOW_BATTLE_CITY_SELECT,
    CMD_WINDOW_BATTLE_CITY_ATTACK,
    CMD_WINDOW_BATTLE_CITY_HELP,
    CMD_WINDOW_BATTLE_CITY_MOST,
    CMD_WINDOW_ARMY_UPDATE,

    CMD_WINDOW_BATTLE_CITY_OPEN,
    CMD_WINDOW_BATTLE_CITY_ENTER,   // 选中的城市
    CMD_WINDOW_BATTLE_CITY_DISPATCH_ARMY_OPEN,  // 出兵
    CMD_WINDOW_BATTLE_CITY_ASSIST,
    CMD_WINDOW_BATTLE_REPLAY,

    CMD_WINDOW_ARMY_TASK_HELP,
    CMD_WINDOW_ARMY_ASSIST,


    CMD_WINDOW_UI_ARMY_TASK,
    CMD_WINDOW_UI_ENEMY_ARMY_TASK,

    // for server
    CMD_WINDOW_SERVERLIST_SELECT,
    CMD_WINDOW_RECHARGE_OPEN,
    CMD_WINDOW_SERVERLIST_START,
    CMD_WINDOW_SERVERLIST_OPEN,
    CMD_WINDOW_SERVERLIST_START_ACCOUNT,
    CMD_WINDOW_SERVERLIST_CONNECT_US,

    // for lost
    CMD_WINDOW_BATTLE_LOST_SCIENCE,
    CMD_WINDOW_BATTLE_LOST_CAPTAIN,
    CMD_WINDOW_BATTLE_LOST_SKILL,
    CMD_WINDOW_BATTLE_LOST_ARMY,
    CMD_BATTLE_END_NEXT,

    CMD_WINDOW_ARMY_DISARMING,
    // for skill select
    CMD_WINDOW_PLAYER_SKILL_BUYUP,
    // for enemy skill
    CMD_WINDOW_SKILL_ENEMY_RANK,

    // for Meritorious exchange
    CMD_WINDOW_MERITOR_EXCHANGE,         // 功勋兑换按钮
    CMD_WINDOW_MERITOR_EXCHANGE_BUTTON,
    CMD_WINDOW_MERITOR_EXCHANGE_SURE_BUTTON,

    CMD_WINDOW_SERVERLIST_SELECT1,

    CMD_WINDOW_SERVERLIST_FAST_LOAD,

    //for game setting
    CMD_GAME_SETTIN_OPEN,
    CMD_GAME_SETTING_CHANGEAVATAR,
    CMD_GAME_SETTING_SURECHANGE,
    CMD_GAME_SETTING_SELECTAVATAR,
    
    //for chronicle
    CMD_WINDOW_UI_CHRONICLE=3999,

    //for chat
    CMD_WINDOW_CHAT_WORLD = 4000,//下面两个聊天框如果做成共用界面的话一定要把这两个命令修改掉因为现在占用了
    CMD_WINDOW_CHAT_UNION,
    CMD_WINDOW_CHAT_PRIVATECHAT,//私聊按钮
    CMD_WINDOW_CHAT_SEND_BUTTON,//聊天界面发送按钮
    CMD_WINDOW_CHAT_OPEN_WINDOW,

    //用于商店弹出对话框选择用
    CMD_PANEL_STORE_ALL_BUTTON,
    CMD_PANEL_STORE_TREASURE_BUTTON,
    CMD_PANEL_STORE_ADDITION_BUTTON,
    CMD_PANEL_STORE_OTHER_BUTTON,

    CMD_WINDOW_CHAT_CLICK_OTHERNAME_BUTTON,//用于点击聊天界面上的名字按钮
    CMD_ICON_DRAG_OVER,//物品栏界面选中拖动以后商品效果界面弹出

    CMD_WINDOW_GROUP_STROE_BUTTON,//组队按钮
    CMD_WINDOW_POPCHAT_PRIVATE_BUTTON,//个人信息界面点击私聊按钮
    CMD_WINDOW_STORE_BUY_BUTTON,//15-8-18 for 购买道具 

    CMD_WINDOW_POPCHAT_Mail_BUTTON,
    CMD_WINDOW_POPSTORE_SURE_BUTTON,

    CMD_WINDOW_VIP_POP_BUTTON,//vip奖励界面按钮

    CMD_WINDOW_RANK_BUTTON,//查看排名

    CMD_WINDOW_RANK_FIGHT_BUTTON,//战力排行榜
    CMD_WINDOW_RANK_LEVELS_BUTTON,//等级排行榜
    CMD_WINDOW_RANK_HONOR_BUTTON,//荣誉排行榜
    CMD_WINDOW_RANK_RETENTION_BUTTON,//领土排行榜

     //union member
    CMD_UNION_MEMBER_SETWORK,
    CMD_UNION_MEMBER_WORK,

    CMD_WINDOW_STOREAGE_USER_BUTTON,//查看资源
    CMD_WINDOW_RESOURCESTATE_USER_BUTTON,

    CMD_PANEL_PACK_ALL_BUTTON,
    CMD_PANEL_PACK_TREASURE_BUTTON,
    CMD_PANEL_PACK_ADDITION_BUTTON,
    CMD_PANEL_PACK_OTHER_BUTTON,

    CMD_APPLYUNION_VIEW_UNIONMESSAGE,//工会信息按钮

    CMD_WINDOWCHRONICLE_PAGEUP,//时间记事界面的翻页按钮
    CMD_WINDOWCHRONICLE_PAGEDOWN,
    CMD_WINDOWCHRONICLE_TRON_GROUP,//用于选择战争属性记事但是实际上战争相关记事的按钮是不存在的
    /// <summary>
    /// This is fixed at 4044, so the next two are 4045 and 4046 whatever is inserted above.
    /// </summary>
    CMD_WINDOWCHRONICLE_JOUR_GROUP = 4044,//用于选择日常记事
    CMD_WINDOWCHRONICLE_SELFJI_GROUP,//用于选择个人相关记事
    CMD_WINDOWCHRONICLE_ALL_GROUP,//用于选择全部相关记事

    //15-4-21 新活动的命令
    CMD_WINDOWACTIVING_CLOSE_BUTTON = 4080,//关闭按钮命令
    CMD_WINDOWACTIVEING_OPEN_BUTTON,//打开首服活动的接口
    CMD_WINDOWACTIVEING_GET_AWARD_BUTTON,//领取首服奖励
    CMD_WINDOWACTIVEING_OPENSERVER_BUTTON,//开服活动按钮
    CMD_WINDOWACTIVEING_GENERAL_BUTTON,//通用活动接口现在的排行榜活动用
    CMD_WINDOWACTIVEING_OPENSEVENDAY_BUTTON,//七日任务活动接口
    CMD_WINDOWACTIVEING_GET_SEVEN_AWARD_BUTTON,//七日任务领取奖励按钮

    CMD_WINDOW_AUTOMATIC,//注册按钮
     CMD_WINDOW_OK,
    //for sign
    CMD_SIGN_TOTAL_AWARD = 4998,//领取月奖励
    /// <summary>
    /// CMD_SIGN_TOTAL_AWARD is 4998 and this is 4999, so CMD_SIGN_GET is 5000 through
    /// CMD_SIGN_GETWEEK at 5004.
    /// </summary>
    CMD_SIGN_AWARD = 4999,  // 领取签到奖励
    CMD_SIGN_GET  ,
    CMD_SIGN_CHOU_1,
    CMD_SIGN_CHOU_2,
    CMD_SIGN_CHOU_3,
    CMD_SIGN_OPEN ,// 打开签到界面
    CMD_SIGN_GETWEEK,//领取周常礼包

    CMD_MISSIONUI_LEFT = 5500,
    CMD_MISSIONUI_RIGHT,

    CMD_BUTTON_LEFT = 5600,
    CMD_BUTTON_RIGHT,

    // for powderkeg
    CMD_POWCAMP_COUNTER_BUTTON = 6001,//柜台
    CMD_POWCAMP_HELP_BUTTON,//每日补给
    CMD_POWCAMP_MESSAGE_BUTTON,//情报室
    CMD_POWCAMP_RESCUE_BUTTON,//营救界面
    CMD_POWCAMP_CONQUEST_BUTTON,//征服界面
    CMD_POWCAMP_ENSLAVE_BUTTON, //奴役界面
    CMD_POWCAMP_DISPATCH_BUTTON,//出兵阔落
    CMD_POWCAMP_MESSAGE_UNION_HELP_BUTTON,//帮助城市
    CMD_POWCAMP_MESSAGE_MERCEARY_HELP_BUTTON,//佣兵帮助
    CMD_POWCAMP_RESCUE_UNION_BUTTON,//工会营救
    CMD_POWCAMP_RESCUE_PASS_BUTTON,//弱者营救
    CMD_POWCAMP_CONQUEST_ENEMY_BUTTON,//强敌征服
    CMD_POWCAMP_CONQUEST_PASS_BUTTON,//弱者征服
    CMD_POWCAMP_RESCUE_SEARCH_BUTTON,//搜索顾虑-营救
    CMD_POWCAMP_CONQUEST_SEARCH_BUTTON,//搜索疯狂-征服
    CMD_POWCAMP_RECUE_CONQUEST_SEARCH_BUTTON,//搜索疯狂-征服
    CMD_POWCAMP_RESCUE_BUTTON1,
    CMD_POWCAMP_CONQUEST_BUTTON1,

    CMD_POWCAMP_GOLDREFERESH_ENSLAVE_EVENT,
    CMD_POWCAMP_RELEASE_CAPTIVE_BUTTON,
    //for magicdragon
    CMD_MAGICDRAGON_RANK_BUTTON = 7000,//排行
    CMD_MAGICDRAGON_ATTACK_BUTTON,//挑战
    CMD_MAGICDRAGON_NOWATTACK_BUTTON,//关闭
    CMD_MAGICDRAGON_ENCOURAGE_BUUTON,//鼓舞
    CMD_MAGICDRAGON_GODBLESS_BUTTON,//赐福
    CMD_MAGICDRAGON_UI_BUTTON, //等级三以上可以打开
    //for unionboss
    CMD_UNION_ASSIST = 7006,//工会boss协助战斗
    CMD_UNION_ALLOCATION_BUTTON, //添加伤害按钮
    CMD_ACTIVE_JOIN_BOSS_BUTTON,//情报室参加按钮
    CMD_UNION_ALLOCATION_CONTENT_BUTTON, //4/16
    CMD_UNION_ALLOCATION_ALL_SELECT_BUTTON,//分配界面全选按钮
    CMD_UNION_ALLOCATION_SELECT_MEMBER,
    CMD_SETTING_CANCLE_BUTTON,
    CMD_SETTING_TIME_SETTING_BUTTON,
    CMD_ALLOCATION_SURE_BUTTON,
    // for union
    CMD_UNION_CREATE=1500,                // 创建工会
    CMD_UNION_OPEN,    //打开工会界面
    CMD_UNION_CREATE_OK,                // 确认创建工会
    CMD_UNION_APPLYJION,
    CMD_UNION_REVOKEJION,
    CMD_UNION_COSTS_HELP,                // 功能消费详细信息 
    CMD_UNION_OPENSETMESSAGE,           // 打开召唤令界面
    CMD_UNION_SETMESSAGE_OK,            // 发送召唤令信息
    CMD_UNION_MEMBER_GETOUT,            // 踢出工会一个人
    CMD_UNION_MEMBER_ALLOW,             // 允许某个人加入工会
    CMD_UNION_MEMBER_ALLMEMBER,            // 杰出成员列表
    CMD_UNION_MEMBER_ALLJIONMEMBER,        // 可以加入的成员列表
    CMD_UNION_ALL_MESSAGE,              //工会说明
    CMD_UNION_ALL_UNIONS,                 // 返回
    CMD_UNION_LOOK_UNION,                 // 查找工会
    CMD_UNION_GETOUT_MYUNION,           // 退出工会
    CMD_UNION_OPEN_SCIENCE,                // 打开科技界面
    CMD_UNION_UPLEVEL,                      // 升级工会
    CMD_UNION_OPEN_UPLEVLEDES,             // 升级工会介绍打开
    CMD_UNION_OPEN_SCIENCEDES,             // 说明打开
    CMD_UNION_UPLEVELSCIENCE,             //升级科技
    CMD_UNION_ALL_NO,                   // 成员列表
    CMD_UNION_OPEN_CITY,                 // 工会城市界面
    CMD_UNION_GETUP_CITY,                 // 放置城市界面
    CMD_UNION_CITY_POWER,                 // 城市的统治力
    CMD_UNION_DIS,                         // 取消放置城市
    CMD_UNION_MSGZB,                     // 信息板的内容1
      //每隔半小时刷新当前资源数
    CMD_REFRESH_RESOURCES=10001,
    CMD_REFRESH_GOLD,
    CMD_REFRESH_SOLDIER,
    CMD_REFRESH_ARMYQUEUE,
    CMD_REFRESH_EXPOLIT,
    CMD_REFRESH_TASK_NUM,
    // for native system
    CMD_NATIVE_FUNCTION_BUY,
    //for 15-5-12兽人竞技场 号令天下，挑战，英雄排行，战报，购买次数，排名奖励,说明，我的战位，排行翻页
    CMD_ATHLETICS_MANOEUVER_BUTTON  =10008,
    CMD_ATHLETICS_CHALLENGE_BUTTON, //竞技场号令天下界面7   判断次数 打开下一个界面
    CMD_ATHLETICS_HERORANK_BUTTON,//打开对方tao界面
    CMD_ATHLETICS_RECORD_BUTTON,        //战报  无消息
    CMD_ATHLETICS_CHALLENGE_BUY_BUTTON, //购买次数
    CMD_ATHLETICS_CHALLENGE_RANK_BUTTON,//打开排名奖励界面
    CMD_AHTLETICS_CHALLENGE_DARE_BUTTON,

    CMD_AHTLETICS_CHALLENGE_GET_BUTTON,

    CMD_ATHLETICS_DESC_BUTTON,

    CMD_ATHLETICS_BACKCHALLENGE_BUTTON = 10017,   //返回号令天下界面

    /// <summary>
    /// This is 10050, so CMD_MAGICTOWERS_NARROW is 10051.
    /// </summary>
    CMD_MAGICTOWERS_EXPANSION =10050,//魔塔上下层
        CMD_MAGICTOWERS_NARROW,
    CMD_ALERT_CANCEL, CMD_CURE_ITEM_MONEY, CMD_CURE_ITEM_GOLD, CMD_CURE_ALL_MONEY, CMD_CURE_ALL_GOLD, // 10052..10056




}
