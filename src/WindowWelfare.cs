/*
 * Drives the welfare window, where the player spends money or gold once per day for renown. update
 * draws five items with their cost, renown reward and VIP requirement, and hides the buttons if a
 * claim was already made today. A button click arrives in change, is checked locally by
 * RenownManager and then sent to the server. The reply in action applies the gain and redraws the
 * window.
 */
using UnityEngine;
using System.Collections;

public class WindowWelfare : NGUI_windowBase,ActionListener
{
    public WelfareItem[] items;
    /// <summary>
    /// Cost per item: slot 0 is a money cost and slots 1 to 4 are gold costs. Button data is slot
    /// plus one, so type rt uses consumes[rt-1].
    /// </summary>
    private int[] consumes;
    public UILabel desc2;
    bool isLoadWindow=false;

    public override void init()
    {
        // Must be filled before update runs, because update indexes it for all five items.
        consumes=new int[5]{RenownManager.MONEY_CONSUME,GoldConsumeKit.GOLD_CONSUME2,GoldConsumeKit.GOLD_CONSUME3,GoldConsumeKit.GOLD_CONSUME4,GoldConsumeKit.GOLD_CONSUME5};
        base.init();
        SceneManager.instance.getScene().addListener(this);
        SceneManagerLayer.Instance.setWindowUIOpen(name);
        update();
    }

    public override void change(object source, int type)
    {
            if(type==3012)
            {
                int rt=(int)((NGUI_buttonBase)source).data;
                // Local check before any request is sent. 0 sends the claim, 4 goes to GoldLackKit
                // with that item's cost, 5 shows the VIP level needed, and any other code is
                // appended to an error key.
                int rc=RenownManager.checkGetRenown(Player.self,rt,TimeKit.getSecondTime());
                if(rc==0)
                {
                    this.getRenown(rt);
                }
                else if(rc==4)
                {
                    GoldLackKit.noGold("WindowMagicT10",consumes[rt-1].ToString());
                }
                else if(rc==5)
                {
                    int vipLevelLimit=RenownManager.getVipLevelLimit(rt);
                    Alert.show("@alert",Translator.trans("Window Renown get desc1",vipLevelLimit.ToString()));
                }
                else
                {
                    Alert.show("@alert","@Window Renown get error"+rc);
                }
            }
    }

    private IEnumerator OpenLoad (float wtime)
	{
		yield return new WaitForSeconds(wtime);

        WindowManager.openWindow ("WindowLoading");
	}

    private void getRenown(int type)
    {
        WindowLoadingManager.OpenLoading();

        ByteBuffer byteBuffer=new ByteBuffer();
        byteBuffer.writeByte(1);
        // Sends the renown type and keeps it in temp, so the reply can apply the same type.
        byteBuffer.writeByte(type);

        ActionEvent actionEvent=new ActionEvent(this,"getRenown");
        actionEvent.temp=type;

        DataAccessHandler.instance.access(TcpManager.connect,1014,byteBuffer,actionEvent);

    }

    public override void update()
    {
        base.update();

        Player player=Player.self;
        int level=player.getRenownLevel();
        int money=player.getManorBases().getMoney();
        long gold=player.getTolGold();
        // True when the last renown claim falls on the same day as now. Every claim button is then
        // hidden and desc2 explains why.
        bool b=DateKit.isInSameDay(player.getGetRenownLevelRenownTime(),TimeKit.getSecondTime());
        for(int i=0;i<5;i++)
        {
            string color="[ffffff]";
            // Item 0 is compared with money and the others with total gold. An unaffordable cost
            // is wrapped in the red NGUI colour tag.
            if(i==0 && money<consumes[i])
            {
                color="[ff0000]";
            }
            else if(i!=0 && gold<consumes[i])
            {
                color="[ff0000]";
            }
            // Reward row is i+1 and the column is level-1, so renown level 1 reads column 0.
            items[i].label1.text=RenownManager.WELFAREDESC[i]+"("+RenownManager.RENOWN_LEVEL_RENOWN[i+1][level-1]+Translator.trans("renown")+")";
            if(i==0)
                items[i].label2.text=color+Translator.trans("costMoney",consumes[i].ToString())+"[-]";
            else
                items[i].label2.text=color+Translator.trans("costGold",consumes[i].ToString())+"[-]";
            int m=RenownManager.getVipLevelLimit(i+1);
            // The VIP notice shows only when the item's required VIP level is above the player's.
            if(m>Player.self.getVipLevel())
            {
                items[i].vipLimitLabel.text=Translator.trans("Window Renown get desc1",m.ToString());
                items[i].vipLimitLabel.gameObject.SetActive(true);
            }
            else
            {
                items[i].vipLimitLabel.gameObject.SetActive(false);
            }
            items[i].consume=consumes[i];
            items[i].index=i;
            items[i].button.gameObject.SetActive(!b);
            items[i].button.data=i+1;
        }
        if(b)
        {
            desc2.text=Translator.trans("welfare,desc2");
        }
        else
        {
            desc2.text=string.Empty;
        }
    }

    public void action(ActionEvent actionEvent)
    {
        string action=(string)actionEvent.action;
        if(action=="getRenown")
        {
            if(actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                // Applies the claim locally with the current time, which also makes update's
                // same-day check hide the buttons.
                RenownManager.getRenown(Player.self,(int)actionEvent.temp,TimeKit.getSecondTime());
                Alert.show("@alert","@getSuccess");
            }
            else
            {
                WindowLoadingManager.CloseLoading();
                DataAccessException dae=actionEvent.parameter as DataAccessException;
                Log.error("getRenown is error,message="+dae.Message,dae);
                Alert.show("@error",dae.Message);
            }
        }
        // Runs after every action reply, success or not, so the costs and buttons are redrawn from
        // the player's current state.
        update();
        isLoadWindow=true;
    }
}
