/*
 * Shows one stronghold's details and lets union leaders start a fight over it. setData stores the
 * summary entry from the list and requests the full record by map position. The reply replaces
 * bases with a newly read instance and fills the labels. The join button checks the player's rank
 * before opening the union fight window for this stronghold.
 */
using UnityEngine;

public class WindowWorldCityOne : NGUI_windowBase, ActionListener
{
    //窗口标题
    public UILabel windowTitle;

    //据点名
    public UILabel cityName;
    //占领军团
    public UILabel occupyUnion;
    //防守战力
    public UILabel fightPower;
    //士气值
    public UILabel moraleValue;
    //据点描述
    public UILabel describe;

    //加入按钮上的文字
    public UILabel joinButtonLabel;
    //据点的样式
    public UISprite icon;

    //显示的奖励信息
    public UILabel[] labels;
    //点击军团功勋
    public UIEventListener honorButton;
    //加入的按钮
    public UIEventListener joinButton;

    //据点的基本信息
    private CastleBases bases;

    public override void init()
    {
        base.init();
        initButtonEvent();
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="bases"></param>
    public void setData(CastleBases bases)
    {
        // Until the reply arrives, bases holds the summary entry from the list, and the join
        // button already works with it.
        this.bases = bases;
        getBasesInfo();
    }



    /// <summary>
    /// 初始化界面
    /// </summary>
    private void initUI()
    {
        windowTitle.text = bases.getName();
        cityName.text = bases.getName();
        // A null union name means the stronghold is unoccupied: the translated null word and zero
        // power and morale are shown instead of the occupant's values.
        if (bases.getUnionName() != null)
        {
            occupyUnion.text = Translator.trans("WinodwWorldCityOne_occupyUnion", bases.getUnionName());
            fightPower.text = Translator.trans("WinodwWorldCityOne_fightPower", StringKit.intToThousand(bases.getDefenceFightCount()));
            moraleValue.text = Translator.trans("WinodwWorldCityOne_morale", bases.getShiQi() + "");
        }
        else
        {
            occupyUnion.text = Translator.trans("WinodwWorldCityOne_occupyUnion", Translator.trans("null"));
            fightPower.text = Translator.trans("WinodwWorldCityOne_fightPower", "0");
            moraleValue.text = Translator.trans("WinodwWorldCityOne_morale", "0");
        }
        describe.text = bases.getDescribe();
        icon.spriteName = bases.getStyle();
        string[] ds = bases.getAwardDescribes();
        // Award lines fill the labels in order, and labels past the award count are hidden; for
        // example, 2 awards with 4 labels hide the last two.
        for (int i = 0; i < labels.Length; i++)
        {
            if (i < ds.Length)
            {
                labels[i].text = ds[i];
                labels[i].gameObject.SetActive(true);
            }
            else
            {
                labels[i].gameObject.SetActive(false);
            }
        }

        //判断按钮的文字
        if (bases.getUnionId() != 0 || bases.getUnionId() == Player.self.getManorBases().getUnionId())
        {
            // The defense key is chosen when the stronghold has any nonzero union id, or when its
            // id equals the player's union id. Otherwise the attack key is used.
            joinButtonLabel.text = "@WindowWorldCityOne_defense";
        }
        else
        {
            joinButtonLabel.text = "@WindowWorldCityOne_attack";
        }


    }

    /// <summary>
    /// 初始化按钮的监听
    /// </summary>
    private void initButtonEvent()
    {
        // Both buttons share one handler, which tells them apart by their GameObject.
        honorButton.onClick = this.buttonEventHandle;
        joinButton.onClick = this.buttonEventHandle;
    }

    /// <summary>
    /// 按钮事件
    /// </summary>
    /// <param name="obj"></param>
    private void buttonEventHandle(GameObject obj)
    {
        if (obj == honorButton.gameObject)
        {
            WindowManager.openWindow("WindowMeritorious", this);
        }
        else if (obj == joinButton.gameObject)
        {
            if (bases == null)
            {
                //报错表示窗口已经关闭
                return;
            }

            // Only the chairman or vice chairman of the player's union may continue, and anyone
            // else sees a tip. The check is skipped when Player.self is null.
            if ((Player.self != null) && (!Player.self.getManorBases().getUnion().isChairman(Player.self)) && (!Player.self.getManorBases().getUnion().isViceChairman(Player.self)))
            {
                //本军团不是盟主或副盟主的时候
                Tips.show("@window army task err19");
                return;
            }
            // The fight window receives the current bases, which is the detail instance once the
            // reply has arrived.
            WindowUnionArmyFight win = WindowManager.openWindow("WindowUnionArmyFight", this) as WindowUnionArmyFight;
            win.setCastleBases(bases);
        }
    }

    private void getBasesInfo()
    {
        WindowLoadingManager.OpenLoading();
        ByteBuffer data = new ByteBuffer();
        // Sub-command 2 on channel 1022, followed by x and y as shorts, requests one stronghold's
        // full record.
        data.writeByte(2);
        data.writeShort(bases.getX());
        data.writeShort(bases.getY());
        ActionEvent action = new ActionEvent(this, "getBasesInfo");
        DataAccessHandler.instance.access(TcpManager.connect, 1022, data, action);
    }


    public void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "getBasesInfo")
        {
            if (actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer data = actionEvent.parameter as ByteBuffer;
                // The type is read here as a signed short. The factory then builds a new instance
                // that reads the view fields, replacing the list entry.
                int type = (int)data.readShort();
                bases = Bases.factory.newSample(type)as CastleBases;
                bases.bytesViewRead(data);
                //刷新界面
                initUI();
            }
            else
            {
                // On failure bases keeps the list entry and initUI is not called. The error goes
                // to the shared handler.
                DataAccessException ex = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(ex);
            }

        }
    }
}
