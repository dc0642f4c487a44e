/*
 * Drives the single-activity detail view. setData and setSevenDayData remember the selected
 * activity, fill the shared ActiveContent row, and rebuild the reward list under activeParent or
 * activeSevenDayParent from prefabs. Each also writes the condition text into changeLabel. Button
 * clicks arrive through change(source, type): 4080 returns to the list, 4082 requests a gift by
 * index with command 1031, and 4086 requests the seven-day award with command 1040. Replies come
 * back to action, which closes the loading overlay; for a gift it also notifies WindowActiving and
 * empties both reward lists. Each request reads operatorAct, so one of the two setters must run
 * first.
 */
using System;
using UnityEngine;

public class OpenSingleAcitve :  MonoBehaviour,ActionListener,ChangeListener {

    public GameObject showActiveMain;
    public GameObject showSingleActiv;
    public Transform activeParent;
    public Transform resetParents;
    /// <summary>
    /// The selected activity. getGiftAward, change and action read its id, so it must be set before
    /// any reward button is clicked.
    /// </summary>
    private OperatorActivity operatorAct;
    public ActiveContent activeContent;
    public WindowActiving windowAct;
    public UILabel changeLabel;

	public Transform activeSevenDayParent;			// 获得7日奖励的parent
	private NGUI_buttonBase sevenDayButton;			// 领取7日奖励的button

    /// <summary>
    /// Nothing in this class changes this field, so OnClickSub always passes true.
    /// </summary>
    private bool isShowMain = true;//是否显示主面板

    public void setData(OperatorActivity operAct)
    {
		// 显示预览界面
		activeParent.gameObject.SetActive(true);
		TransformKit.destroyImmediateChilds(activeParent);
		
		// 隐藏7日活动界面
        activeSevenDayParent.gameObject.SetActive(false);
		
		//点击图标的时候 应该设置当前选中的活动，操作根据当前选中的活动做不同的操作（领取奖励，服务器交互）一直想不出好方法，
        //设置全局静态组件，点击的时候应该设置这个对象，目前想到的方法
        operatorAct = operAct;
              
        activeContent.setData(operatorAct, 1);

        ShowPacksBox(operAct);
        // Subtypes are tested in this order, so a class that matches two checks takes the first
        // branch. First-charge uses no argument, charge passes the first condition, and ranking
        // passes the first two.
        if(operAct is FirstChargeOperatorActivity)
        {
            changeLabel.text = Translator.trans(operAct.getChangeMsg());
        }
        else if(operAct is ChargeOperatorActivity)
        {
            changeLabel.text = Translator.trans(operAct.getChangeMsg(), operatorAct.getChangeConditions()[0]);
            
        }else if(operAct is RankingOperatorActivity)
        {
           
            String str = null;
            // A second condition of "0" is replaced by the active_expect text. For example,
            // conditions {"10","0"} pass "10" and that text as arguments.
            if(operAct.getChangeConditions()[1].Equals("0"))
            {
                str = Translator.trans("active_expect");
            }else
            {
                str = operatorAct.getChangeConditions()[1];
            }
            
            changeLabel.text = Translator.trans(operAct.getChangeMsg(), operatorAct.getChangeConditions()[0],str);

        }else
        {
            changeLabel.text = Translator.trans(operAct.getChangeMsg());
        }

    }
	
	/// <summary>
	/// Sets the seven day data.操作和普通活动一样，只是弄了一个7日奖励的预览
	/// </summary>
	/// <param name="operAct">Oper act.</param>
	public void setSevenDayData(OperatorActivity operAct)
	{

		// 隐藏预览的界面
		activeParent.gameObject.SetActive(false);
		activeSevenDayParent.gameObject.SetActive(true);
		TransformKit.destroyImmediateChilds(activeSevenDayParent);
		
		//点击图标的时候 应该设置当前选中的活动，操作根据当前选中的活动做不同的操作（领取奖励，服务器交互）一直想不出好方法，
		//设置全局静态组件，点击的时候应该设置这个对象，目前想到的方法
		operatorAct = operAct;
		
		activeContent.setData(operatorAct, 1);
		
		ShowSevenDayPacksBox(operAct);
		string str = null;
		int state = ((SevenDayActivity)operAct).State;
		// awardIndex 0, 1 and 2 pick one of three texts; any other value uses the
		// packs_getconditionNull text.
		int awardIndex = ((SevenDayActivity)operAct).awardIndex;
		if(awardIndex==0)
		{
			str = Translator.trans("active_sevenDayAward_one");
		}
		else if(awardIndex==1)
		{
			str = Translator.trans("active_sevenDayAward_two");
		}
		else if(awardIndex==2)
		{
			str = Translator.trans("active_sevenDayAward_three");
		}else
		{
			str = Translator.trans("packs_getconditionNull");
		}
		
		changeLabel.text = Translator.trans(operAct.getChangeMsg(),str);
	}
	
	
    public void OnClickSub()
    {
        //返回到活动列表的时候需要把isShowMain 变为true
        windowAct.isShowMain = true;
        // The window's flag is reset to true before the main view is shown again. The list layout
        // is then restored and both reward lists are destroyed, so the next activity starts empty.
        windowAct.setMainShow(isShowMain);
        //设置活动list的组件
        SetActiveParent(resetParents);
        TransformKit.destroyImmediateChilds(activeParent);
		
		TransformKit.destroyImmediateChilds(activeSevenDayParent);
    }
    /// <summary>
    /// 发起领取奖励功能，需要服务器将指定活动的奖品发给玩家
    /// </summary>
    /// <param name="index"></param>
    public void getGiftAward(int index)
    {
        //向服务器发起领取奖励功能，参数为活动编号和奖励编号
       
        WindowLoadingManager.OpenLoading();
       
        // Payload is byte 3, the activity id as an int, then the gift index as a byte. It is sent
        // as command 1031, and the reply reaches action as "applegetGiftAward".
        ByteBuffer outData = new ByteBuffer();
        outData.writeByte(3);
        outData.writeInt(operatorAct.getActid());
        outData.writeByte(index);
       
        ActionEvent act = new ActionEvent(this, "applegetGiftAward");
        DataAccessHandler.instance.access(TcpManager.connect, 1031, outData, act);
       
    }
    public void change(object source, int type)
    {
        if (type == 4080)
        {
            OnClickSub();
        }
        else if (type == 4082)
        {
            NGUI_buttonBase button = (NGUI_buttonBase)source;
            // For 4082 the button's data must hold a boxed int gift index; any other content makes
            // this cast throw.
            int index = (int)button.data;
            getGiftAward(index);
        }
        else if (type == 4086)
        {
            NGUI_buttonBase button = (NGUI_buttonBase)source;
            // For 4086 the button's data holds the award row's GameObject. Its first child UILabel
            // gets the fixed text before the request goes out.
            GameObject awardObject = (GameObject)button.data;
            awardObject.GetComponentInChildren<UILabel>().text = "@packs_notgetAward";
            GetSevenDayAward(operatorAct.getActid());
        }
    }

	//活动领取7日奖励
	public void GetSevenDayAward(int sid)
	{
		WindowLoadingManager.OpenLoading();
		ByteBuffer outData = new ByteBuffer();
		// Payload is byte 2 followed by the activity id as a short. It is sent as command 1040,
		// and the reply reaches action as "getSevenDayAward".
		outData.writeByte(2);
		outData.writeShort(sid);
		ActionEvent act = new ActionEvent(this, "getSevenDayAward");
		DataAccessHandler.instance.access(TcpManager.connect, 1040, outData, act);
		
	}

    public void change(object source, int type, int value)
    {

    }

    public void change(object source, int type, int v1, int v2)
    {

    }

    public void change(object source, int type, int v1, int v2, int v3)
    {

    }

    public void change(object source, int type ,int v1 ,long v2,int v3)
    {

    }
   
    public void change(object source, int type, object value)
    {
        
    }

    public void change(object source, int type, object v1,object v2)
    {

    }

    public void change(object source, int type,object v1, object v2,object v3)
    {
        
    }
    public  void action(ActionEvent actionEvent)
    {
        string action = (string)actionEvent.action;
        if (action == "applegetGiftAward")
        {
            // On success the overlay is closed, WindowActiving is told the activity id, and both
            // reward lists are emptied. Otherwise the parameter is taken as a DataAccessException
            // and passed to NetErrorManager.
            if (actionEvent.isOK())
            {

                WindowLoadingManager.CloseLoading();
                windowAct.ApplyActiveSingleMsg(operatorAct.getActid());
                TransformKit.destroyImmediateChilds(activeParent);
				
				TransformKit.destroyImmediateChilds(activeSevenDayParent);
            }
            else
            {
                DataAccessException e = actionEvent.parameter as DataAccessException;
                Log.error("Get user info error ,error=" + e.Message, e);
                NetErrorManager.Instance.NetErrorPrograss(e);
            }
        }
		
		if(action == "getSevenDayAward")
		{
			if(actionEvent.isOK())
			{
				
				ByteBuffer data = (ByteBuffer)actionEvent.parameter;
				
				
			}
			// The overlay is closed whether or not the seven-day request succeeded.
			WindowLoadingManager.CloseLoading();
		}
	}
    /// <summary>
    /// 显示上面的礼包道具
    /// </summary>
    public void ShowPacksBox(OperatorActivity operact)
    {
       TransformKit.destroyImmediateChilds(activeParent);


           // One PacksMessage is built per gift pack. Each is named by its index padded to six
           // digits, so index 3 becomes "000003" and names follow index order.
           if (operact.getGiftPacks().Length > 0)
           {
               for (int i = 0; i < operact.getGiftPacks().Length; i++)
               {

                   PacksMessage packMs = ResourceManager.instance.creatGameObject("scenes/windows/activing/PacksMessage").GetComponent<PacksMessage>();
                   packMs.transform.parent = activeParent;
                   packMs.transform.localScale = Vector3.one;
                   packMs.transform.localPosition = new Vector3(0,0, -10);
                   packMs.name = i.ToString("D6");
                   String limitmsg = null;
                   string hostName = null;
                   // When conditions exist, the charge and ranking branches read condition i. The
                   // conditions array must then be at least as long as the gift packs, since i
                   // indexes both.
                   if (operact.getConditions().Length > 0)
                   {
                       Log.info("operact is null!");
                       if (operact is ChargeOperatorActivity)
                       {
                           limitmsg = Translator.trans(operact.getLimitMsg(), operact.getConditions()[i].ToString());
                       }else if(operact is FirstChargeOperatorActivity)
                        {
                            limitmsg = Translator.trans(operact.getLimitMsg());
                        }
                        else if (operact is RankingOperatorActivity)
                        {
                            limitmsg = Translator.trans(operact.getLimitMsg(), operact.getConditions()[i].ToString());
                        }else
                        {
                            limitmsg = Translator.trans(operact.getLimitMsg());
                        }

                       if (operact is RankingOperatorActivity)
                       {
                           
                           // Ranking uses host name i whenever the host-name array is non-empty.
                           // Castle fight wraps entry i in the union-name text only when that
                           // entry is non-null, and otherwise passes null.
                           if (operact.getHostNames() != null && operact.getHostNames().Length>0)
                           {
                               hostName = operact.getHostNames()[i];
                               packMs.setData(operact.getGiftPacks()[i], operact.getGiftPacksMsg(), limitmsg, hostName, i);
                           }else
                           {
                               hostName = null;
                               packMs.setData(operact.getGiftPacks()[i], operact.getGiftPacksMsg(), limitmsg, hostName, i);
                           }
                       }
                       else if (operact is CastleFightOperatorActivity)
                       {
                           if (operact.getHostNames() != null && operact.getHostNames().Length > 0)
                           {
                               
                               if (operact.getHostNames() != null && operact.getHostNames()[i]!=null)
                               {
                                   hostName = Translator.trans("active_battle_unionName", operact.getHostNames()[i]);
                               }

                               packMs.setData(operact.getGiftPacks()[i], operact.getGiftPacksMsg(), limitmsg, hostName, i);
                           }
                           else
                           {
                               hostName = null;
                               packMs.setData(operact.getGiftPacks()[i], operact.getGiftPacksMsg(), limitmsg, hostName, i);
                           }
                       }
                       else
                       {
                           packMs.setData(operact.getGiftPacks()[i], operact.getGiftPacksMsg(), limitmsg, null, i);
                       }
                   }
                   else
                   {
                       limitmsg = Translator.trans(operact.getLimitMsg());
                       packMs.setData(operact.getGiftPacks()[i], operact.getGiftPacksMsg(), limitmsg, null, i);
                   }
               }
           }
           // Tells the UIGrid to lay out the new children. This runs even when there were no
           // packs.
           activeParent.GetComponent<UIGrid>().repositionNow = true;
    }
	
	/// <summary>
	/// Shows the seven day packs box.
	/// 生成奖励列表
	/// </summary>
	/// <param name="operact">Operact.</param>
	public void ShowSevenDayPacksBox(OperatorActivity operact)
	{
		TransformKit.destroyImmediateChilds(activeSevenDayParent);
		
		
		// The tiaojian length sets the row count. awardName, award and awardIcon are read with the
		// same i, so each must be at least as long.
		int length = ((SevenDayActivity)operact).tiaojian.Length;
		
		if (length > 0)
		{
			for (int i = 0; i <length; i++)
			{

				SevenDayMessage sevenDayMS = ResourceManager.instance.creatGameObject("scenes/windows/activing/SevenDayMessage").GetComponent<SevenDayMessage>();
				sevenDayMS.transform.parent = activeSevenDayParent;
				sevenDayMS.transform.localScale = Vector3.one;
				sevenDayMS.transform.localPosition = new Vector3(0,0, -10);
				sevenDayMS.name = i.ToString("D6");
				string limitmsg = null;
				string hostName = null;
				
				bool todayIndex = false;
				// Marks the row at i = length-1-awardIndex, counting back from the last row. With
				// length 3, awardIndex 0 marks row 2 and awardIndex 2 marks row 0.
				if(((SevenDayActivity)operact).awardIndex*-1 == i-(length-1))
					{
						todayIndex = true;
					}

				sevenDayMS.setData(((SevenDayActivity)operact).tiaojian[i], 
				                             ((SevenDayActivity)operact).awardName[i],
				                             ((SevenDayActivity)operact).award[i],
				                             todayIndex, 
				                             ((SevenDayActivity)operact).State,
				                             ((SevenDayActivity)operact).awardIcon[i]);
				
			}
		}
		activeSevenDayParent.GetComponent<UIGrid>().repositionNow = true;
	}
	
    /// <summary>
    /// 设置滑动屏的组件
    /// </summary>
    /// <param name="parents"></param>
    private void SetActiveParent(Transform parents)
    {
        // Puts the list back at its fixed position and clip range. It also removes any SpringPanel
        // so that an unfinished spring animation does not move it afterwards.
        parents.localPosition = new Vector3(0, -603.5f, -0.5f);
        if(parents.GetComponent<UIPanel>()!=null)
        parents.GetComponent<UIPanel>().clipRange = new Vector4(0, -64, 564, 482.9f);
        if (parents.GetComponent<SpringPanel>() != null)
        {
            GameObject.DestroyImmediate(parents.GetComponent<SpringPanel>());
        }

    }


	
	/// <summary>
	/// The main and single-activity views are always toggled opposite each other.
	/// </summary>
	private void setMainShow(bool isshow){
		showActiveMain.SetActive(isshow);
		showSingleActiv.SetActive(!isshow);
	}
}
