/*
 * Popup that lets the player choose an amount of one resource and send it to the union as a
 * donation. setMode picks the resource by type code (0 gold, 1 money, 2 iron, 3 wood, 4 leather, 5
 * food), caps the amount at the player's current stock and wires the buttons. The plus, minus, max
 * and slider handlers then keep minConNum, the slider position and the amount label in step.
 * OkButton sends a CONTRIBUTION request on port 1016. action applies the returned union data and
 * shows a result tip; on success it also refreshes the parent ShowUnionContribute and closes the
 * popup. Holding plus or minus repeats the step from Update.
 */
using UnityEngine;

public class ShowUnionContributeUI : NGUI_windowBase,IView,ActionListener,ChangeListener
{  /**
     * 加号按钮
     */
	public UIEventListener addButton;
	/**
     * 减号按钮
     */
	public UIEventListener subButton;
	/**
     * 最大按钮
     */
	public UIEventListener maxButton;
	/**
     * 捐献按钮
     */
	public UIEventListener okButton;
	/**
     * 资源图标
     */
	public IconGrid ico;
	
	public UILabel labelName;
	public UILabel labelHaveNum;
	public UILabel labelContributeNum;
	/**
     * 拖动滚动条（Slider）
     */
	public UISlider slider;
	/**
     * 联盟数据
     */
    private Union union;
	public ShowUnionContribute fawin;
	
	/// <summary>
	/// Type code of the resource being donated; it is written as one byte into the request.
	/// </summary>
	private int conType;
	/// <summary>
	/// Upper bound on the amount: the player's stock of the chosen resource when setMode ran.
	/// </summary>
	private int maxConNum;
	/// <summary>
	/// The amount currently chosen for donation, kept between 0 and maxConNum.
	/// </summary>
	private int minConNum;
	
	/**
     * 长按定时器开始时间
     */
	private long pressDownTime;
	/**
     * 长按判定
     */
	private bool isPressDown;
	/** 
     * 按下按钮（长按用）
     */ 
    private GameObject nowPressGameObject;
	
	
	
	
	public override void init()
	{
	  base.init();
	}
	
	/**
     * 设置初始值
     * <p>根据按钮，设置捐献种类
     * @param un 联盟数据
     * @param type 捐献种类
     */
	public void setMode(Union un,int type)
	{
	   union=un;
	   ManorBases manorBases = Player.self.getManorBases();	   
	    // An unknown type code falls to default and leaves conType, maxConNum and the labels from
	    // the previous call unchanged.
	    switch (type)
        {
            case 0:
				maxConNum=Player.self.getGold();
				ico.spriteName="icon_gold";
				labelName.text=Translator.trans("gold");
				labelHaveNum.text=StringKit.intToThousand( maxConNum);
				conType=0;
                break;
            case 1:
				maxConNum=manorBases.getMoney();
				ico.spriteName="icon_money";
				labelName.text=Translator.trans("money");
				labelHaveNum.text=StringKit.intToThousand( maxConNum);
				conType=1;
                break;
            
            case 3:
				maxConNum=manorBases.getWood();
				ico.spriteName="icon_wood";
				labelName.text=Translator.trans("wood");
				labelHaveNum.text=StringKit.intToThousand( maxConNum);
				conType=3;
                break;
            
            case 5:
				maxConNum=manorBases.getFood();
				ico.spriteName="icon_food";
				labelName.text=Translator.trans("food");
				labelHaveNum.text=StringKit.intToThousand( maxConNum);
				conType=5;
                break;
            case 4:
				maxConNum=manorBases.getLeather();
				ico.spriteName="icon_leather";
				labelName.text=Translator.trans("leather");
				labelHaveNum.text=StringKit.intToThousand(maxConNum);
				conType=4;
                break;
            
            case 2:
				maxConNum=manorBases.getIron();
				ico.spriteName="icon_iron";
				labelName.text=Translator.trans("iron");
				labelHaveNum.text=StringKit.intToThousand(maxConNum);
				conType=2;
                break;
            default:
                break;
        }  
		
		addButton.onClick=AddButton;
		subButton.onClick=SubButton;
		addButton.onPress=onPress;
		subButton.onPress=onPress;
		maxButton.onClick=MaxButton;
		okButton.onClick=OkButton;
		
		// minConNum is not reset here, so the amount from an earlier opening of this window is
		// shown again, but held to the new cap.
		minConNum=Mathf.Min(minConNum,maxConNum);
		labelContributeNum.text=StringKit.intToThousand(minConNum);
		// A stock of zero is handled separately so the slider ratio never divides by zero.
		if(maxConNum==0)
		{
			slider.sliderValue=0;
		}
		else
		{
			slider.sliderValue=(minConNum*1.0f)/maxConNum;
		}
	}	
		
	/**
     * 捐献额度监听（滚动条滑动）
     * @param v 捐献额度
     */
	private void OnSliderValueChange(float v)
	{
       // Example: with maxConNum 12345 and v 0.25, the amount is RoundToInt(3086.25) = 3086.
       minConNum=(int)Mathf.RoundToInt(maxConNum*v);
		if(minConNum>int.MaxValue||maxConNum*v>0&&minConNum<0)
		{
		   if(v>=1){
		     minConNum=maxConNum;
		   }else{
		   minConNum=int.MaxValue;
		   }
		}
		// Keeps rounding from pushing the amount above the stock.
		if(minConNum>maxConNum){
		   minConNum=maxConNum; 
		}
		labelContributeNum.text=StringKit.intToThousand(minConNum);
	}	   
	
	/**
     * 捐献额度加号按钮监听
     */
	private void AddButton(GameObject g)
	{
	   // Steps up by 1000 but never past the stock. With stock 2500 and an amount of 2000, the
	   // result is 2500.
	   minConNum=Mathf.Min(maxConNum,minConNum+1000);
	   if(maxConNum==0)
		{
			slider.sliderValue=0;
		}
		else{
	   slider.sliderValue=(minConNum*1.0f)/maxConNum;
		}
	   labelContributeNum.text=StringKit.intToThousand( minConNum);
	}
	/**
     * 捐献额度减号按钮监听
     */
	private void SubButton(GameObject g)
	{
	   // Steps down by 1000 and stops at zero.
	   minConNum=Mathf.Max(0,minConNum-1000);
	    if(maxConNum==0)
		{
		   	slider.sliderValue=0;
		}else{
	   slider.sliderValue=(minConNum*1.0f)/maxConNum;
		}
	   labelContributeNum.text=StringKit.intToThousand( minConNum);
	
	}
	/**
     * 捐献额度最大按钮监听
     */
	private void MaxButton(GameObject g)
	{
	   minConNum=maxConNum;
	     if(maxConNum==0)
		{
			slider.sliderValue=0;
		}else{
	   slider.sliderValue=(minConNum*1.0f)/maxConNum;
		}
	   labelContributeNum.text=StringKit.intToThousand( minConNum);
	}
	
	private void OkButton(GameObject g)
	{
	   // A zero amount closes the popup without contacting the server.
	   if(minConNum==0)
		{
			WindowManager.closeWindow(this.name,true);
			return;
		}
	   Contribution(conType,minConNum);
	}
	
	/**
     * 捐献请求 
     * @param type 捐献种类
     * @param num 捐献数量
     */
	private void Contribution(int type,int num)
	{
		ByteBuffer Buff = new ByteBuffer ();
		// Request layout: the command byte, one byte for the resource type, then a four-byte
		// amount.
		Buff.writeByte(UnionPortDef.CONTRIBUTION);
		Buff.writeByte(type);
		Buff.writeInt(num);
		ActionEvent e = new ActionEvent(this,"CONTRIBUTION");
		DataAccessHandler.instance.access(TcpManager.connect, 1016,Buff,e);
	}
	public void action(ActionEvent actionEvent)
	{
		string action=(string)actionEvent.action;
		if(action=="CONTRIBUTION")
		{
			if (actionEvent.isOK()){
				
				ByteBuffer data = (ByteBuffer)actionEvent.parameter ;
				// Reply layout: a status byte, then the full union record. The record is applied
				// whether or not the status is zero.
				int msg=data.readUnsignedByte();
				Union un=Player.self.getManorBases().getUnion();
				if(un==null)
				{
					  // If the player has no union object yet, one is built from the reply and
					  // stored on the manor data.
					  un= new Union();
				   	  un.bytesRead(data);
					  Player.self.getManorBases().setUnion(un,Player.self);
				}
				else
				{
					  un.bytesRead(data);
				}
				// A nonzero status shows the tip "@UnionContrMsg" followed by that number and
				// leaves the popup open. Only status 0 refreshes the parent view and closes the
				// popup.
				if(msg!=0)
				{
				     Tips.show("@UnionContrMsg"+msg);
				}
				else
				{
				     Tips.show("@UnionContrMsg0");
				     fawin.update();
				     WindowManager.closeWindow(this.name,true);
				}
				
			 } else {
				 DataAccessException e = actionEvent.parameter as DataAccessException;
				 Debug.Log(e.Message);
				 NetErrorManager.Instance.NetErrorPrograss(e);
		}
		}
	}
	
	/**
     * 按钮长按状态
     * @param isPress 是否长按
     * @param obj 按下的游戏对象
     */
	void onPress (GameObject obj, bool isPress)
	{
		// A press records the start time and the button. A release only clears the flag, which
		// stops the repeat in Update.
		if(isPress){
		  pressDownTime=TimeKit.getMillisTime();
		  isPressDown=isPress;
		  nowPressGameObject=obj;
		}else{
		 isPressDown=isPress;
		}
	}
	void Update()
	{
	   if(isPressDown)
		{
			// After 100 ms of holding, a step fires on each frame where the elapsed milliseconds
			// are even. For example, a frame at 150 ms fires and a frame at 151 ms does not.
			if(TimeKit.getMillisTime()-pressDownTime>100)
			{
			    if(((TimeKit.getMillisTime()-pressDownTime)%2)==0){
					if(nowPressGameObject==addButton.gameObject)
					{
						AddButton(nowPressGameObject);
					}
					else if(nowPressGameObject==subButton.gameObject)
					{
						SubButton(nowPressGameObject);
					}
				}
			}
		}
	}
}
