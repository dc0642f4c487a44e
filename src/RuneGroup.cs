/*
 * Drives the rune panel. ShowUI, reached through update, reads the selected rune from the player's
 * manor and fills its order and level text, four effect rows, material counts and luck bars; it
 * then enables one of the two upgrade buttons. Button events arrive through change(source, type).
 * They either switch among rune sids 1 to 3 or start a level or order upgrade. An upgrade runs at
 * once when checkUp allows it; otherwise missing props are bought with gold after a price request.
 * Server replies go to action, which applies success or failure to the rune and redraws;
 * levelStatus only picks which success tip is shown.
 */
using UnityEngine;

public class RuneGroup : MonoBehaviour,IView,ActionListener,ChangeListener{

	/// <summary>
	/// Values for levelStatus; action reads them only to choose between the level and order success
	/// tips.
	/// </summary>
	private const int LEVELUPDAET=0;
	private const int ORDERUPDATE=1;

	/// <summary>
	/// Event type codes matched against the type argument of change(source, type).
	/// </summary>
	private const int CHANGE_WINDOW43_BUYUPLEVEL=1989;
	private const int CHANGE_WINDOW40_BUYUPLEVEL=1990;
	private const int CHANGE_WINDOW30_LEVELUPDATE=1991;
	private const int CHANGE_WINDOW40_BTNTHREECLICK=1993;
	private const int CHANGE_WINDOW40_BTNONECLICK=1994;
	private const int CHANGE_WINDOW40_BTNFREECLICK=1995;
	private const int CHANGE_WINDOWMAGIC_UPDATEORDER=1996;

	/// <summary>
	/// The rune on display. ShowUI sets it from runeSid, and a singlePropPrice reply replaces it
	/// with the rune that travelled in its event.
	/// </summary>
	private Rune rune=null;

	/// <summary>
	/// Unit price of the rune's upgrade prop from the latest singlePropPrice reply; sureBuyUp
	/// stores it in map the first time that prop is bought.
	/// </summary>
	private int price;
	//level
	public IconGrid iconStyle;

	public UILabel descLabel;
	
	public UILabel nameorLevelLabel;

	/// <summary>
	/// ShowUI indexes the rune's effects up to this array's length, so the rune needs at least as
	/// many effects as there are rows (4 as declared).
	/// </summary>
	public EffectDesc[] effectDescs=new EffectDesc[4];


	public IconGrid propStyle;
	
	public UILabel propNameLabel;
	
	public UILabel probSucLabel;
	
	public UILabel propUpdateLabel;

	//order

	private int levelStatus;
	
	public IconGrid orderStyle;
	
	public UILabel orderPorpNameLabel;
	
	public UILabel orderPropSucLabel;
	
	public UILabel orderUpdateLabel;

	public NGUI_buttonBase button;

	public UILabel buttonLabel;

	public NGUI_buttonBase button1;

	public UILabel button1Label;

	public UISprite buttonSprite;

	public UISprite button1Sprite;

	/// <summary>
	/// Button whose collider is turned back on when a buyUpLevel reply arrives; setUpdateLabel
	/// points it at whichever upgrade button it has just enabled.
	/// </summary>
	public GameObject nowButton;

	public GameObject effectObj;

	public LuckProgress luckProgress;

	public LuckProgress LuckProgress1;

	/// <summary>
	/// Sid of the selected rune, starting at 1; the three tab events switch it among 1, 2 and 3.
	/// </summary>
	private int runeSid=1;

	/// <summary>
	/// Static cache shared by every instance that maps a prop sid to its unit price. sureBuyUp and
	/// action key it by prop sid, and once an entry exists, a singlePropPrice reply skips the
	/// confirmation alert.
	/// </summary>
	public static IntKeyHashMap map=new IntKeyHashMap();

	/// <summary>
	/// From player level Rune.PLAYER_LIMIT_LEVEL upward, checks that runes 1 to 3 exist. Any
	/// missing rune is created from the factory, raised one level, has its effects applied to the
	/// manor and is stored there; below that level nothing is created.
	/// </summary>
	public void Awake()
	{
		if(Player.self.getLevel()>=Rune.PLAYER_LIMIT_LEVEL){
			Rune runeTemp=null;
			for(int i=0;i<3;i++){
				runeTemp=Player.self.getManorBases().getRune(i+1);
					if(runeTemp==null){
					runeTemp=(Rune)Rune.factory.newSample(i+1);
						runeTemp.uplevel();
						runeTemp.addEffect(Player.self.getManorBases());
						Player.self.getManorBases().addRune(runeTemp);
					}
				
			}
		}
	}
	
	/// <summary>
	/// Redraws the whole panel from the rune selected by runeSid.
	/// </summary>
	public void update()
	{
		ShowUI();
	}

	/// <summary>
	/// Order the rune must be at for an order upgrade to go ahead. setUpdateLabel sets it to the
	/// current order, or to getOrder() + 1 when the level has reached the order's cap.
	/// </summary>
	private int currentNeedOrderLevel;

	public void change(object source, int type){
		if(type==CHANGE_WINDOWMAGIC_UPDATEORDER){
				// Goes ahead only when rune.getOrder() equals the value setUpdateLabel last
				// stored; otherwise tip 6 is shown. rune must already have been set by ShowUI.
				if(currentNeedOrderLevel==rune.getOrder()){
				levelStatus=LEVELUPDAET;
				UpdateLevel();
					// When the uiCamera-tagged object exists, its RunFunctionGuide is used without
					// a null check, so that object must carry the component.
					if((GameObject.FindWithTag("uiCamera"))!=null){
					RunFunctionGuide runFunctionGuide=GameObject.FindWithTag("uiCamera").GetComponent<RunFunctionGuide>();
						if(runFunctionGuide.IsRuneGuide)
							{
							runFunctionGuide.IsNext=true;
							}
					}
				}else{
					Tips.show("@WindowMagic_updateErro6");
				}

		}else if(type==CHANGE_WINDOW40_BTNFREECLICK){
				// Tab events map FREECLICK to sid 1, ONECLICK to 2 and THREECLICK to 3, and redraw
				// only when the selection actually changes.
				if(runeSid!=1){
					runeSid=1;
					update();	
				}
		}
		else if(type==CHANGE_WINDOW40_BTNONECLICK){
				if(runeSid!=2){
					runeSid=2;
					update();	
				}
		}
		else if(type==CHANGE_WINDOW40_BTNTHREECLICK){
				if(runeSid!=3){
					runeSid=3;
					update();	
				}
		} else if(type==CHANGE_WINDOW30_LEVELUPDATE){
				// Strengthen event: starts an upgrade with the materials on hand, with levelStatus
				// set to ORDERUPDATE, so success shows the order tip.
				levelStatus=ORDERUPDATE;
				UpdateLevel();
		}else if(type==CHANGE_WINDOW43_BUYUPLEVEL){
				// The two buy events differ only in the levelStatus they set, which later picks
				// the success tip.
				levelStatus=ORDERUPDATE;
				buyUplevel();
		}else if(type==CHANGE_WINDOW40_BUYUPLEVEL){
				levelStatus=LEVELUPDAET;
				buyUplevel();
		}
	}

	/// <summary>
	/// Buys the missing upgrade props. If nothing is cached under the rune's sid, it first asks the
	/// server (1015, mode 3, prop sid) for the unit price; the rune rides in the event so the reply
	/// knows which rune it was for. Otherwise it goes straight to sureBuyUp.
	/// </summary>
	private void buyUplevel(){
		if(rune==null){
			return;
		}
		int proptSid=rune.getPropSid();
		if(map.get(rune.getSid())==null){
			ByteBuffer reqBB = new ByteBuffer();
			reqBB.writeByte(3);
			reqBB.writeShort(proptSid);
			ActionEvent ev = new ActionEvent(this,"singlePropPrice");
			ev.setTemp(rune);
			DataAccessHandler.instance.access(TcpManager.connect,1015,reqBB,ev);	
		}else{
			sureBuyUp();	
		}
	}

	
	/// <summary>
	/// Acts on the checkUp code. 0 runs the normal upgrade, 5 is treated as a prop shortfall to be
	/// bought with gold, and any other code shows the matching WindowMagic_updateErro tip.
	/// </summary>
	private void sureBuyUp()
	{
		if(rune==null){
			return;
		}
		int sum=rune.checkUp();
		if(sum==0){
			UpdateLevel();
		}else  if(sum==5)
		{

				int propsid=rune.getPropSid();
				if(map.get(propsid)==null)
				{
					// The price is stored only when the prop has no entry yet; later purchases
					// reuse the first cached value.
					map.put(propsid,price);
				}
				int price1=(int)map.get(propsid);
				int propnum=rune.getPropNum();
				int playernum=Player.self.getBundle().getPropCount(propsid);
				// For example, needing 10 props while holding 4, at 30 gold each, gives (10 - 4) *
				// 30 = 180 gold.
				int finalprice=(propnum-playernum)*price1;
				if(!Player.self.checkDecrGold(finalprice))
				{
					// The missing amount shown is the cost minus the player's total gold; for
					// example, 180 - 150 = 30.
					GoldLackKit.noGold("WindowMagicT10", (finalprice-Player.self.getTolGold()).ToString() );
						return;
				}else
					{
					// The loading screen opens before request 1034 mode 2 is sent. The request
					// carries the prop sid, the count to buy and the rune sid, each as a short,
					// and the reply is handled under buyUpLevel.
					WindowLoadingManager.OpenLoading();
						ByteBuffer reqBB = new ByteBuffer();
						reqBB.writeByte(2);
						reqBB.writeShort(propsid);
						reqBB.writeShort(propnum-playernum);
						reqBB.writeShort(rune.getSid());
						
						ActionEvent ev = new ActionEvent(this,"buyUpLevel");
						DataAccessHandler.instance.access(TcpManager.connect,1034,reqBB,ev);
					}
		}else
		{
			Tips.show(Translator.trans("WindowMagic_updateErro"+sum));
		}
	}

	/// <summary>
	/// Fetches the rune by runeSid on every call, so a tab switch or a change to the rune's state
	/// shows up on the next redraw.
	/// </summary>
	private void ShowUI(){
		rune=Player.self.getManorBases().getRune(runeSid);
		iconStyle.spriteName=rune.getStyle();
		descLabel.text=rune.getDesc();
		
		int[] orderLevels=rune.getOrderLevels();
		
		string orderName=string.Empty;
		
		// orderLevels[0] picks the order's name key and its colour (index order - 1), and
		// orderLevels[1] is shown as the level. For example, {2, 5} gives key WindowMagic_order2,
		// colour index 1 and level 5.
		string ruleName="WindowMagic_order"+orderLevels[0];
		
		orderName=Translator.trans(ruleName);
		
		orderName=ColorKit.setLabelColor(orderName,orderLevels[0]-1);

		string level=orderLevels[1].ToString();

		nameorLevelLabel.text=Translator.trans("WindowMagic_rune_NameAndLevel",rune.getName(),orderName,level);

		Prop seedProp=rune.getProp();

		ChangeAttributeEffect[] effects=rune.getRuneEffects();

		for(int i=0;i<effectDescs.Length;i++)
		{
			// This checks each effect's own level. Below Rune.RUNE_LIMIT_LEVEL the row shows the
			// next value; at the limit it shows the current value.
			if(effects[i].getLevel()<Rune.RUNE_LIMIT_LEVEL)
			{
				effectDescs[i].setData(effects[i].getName(),effects[i].getDesc(),
				effects[i].getNextValue(),effects[i].getStyle(),effects[i].getAddType());
			}else{
				effectDescs[i].setData(effects[i].getName(),effects[i].getDesc(),
				effects[i].getValue(),effects[i].getStyle(),effects[i].getAddType());
			}

		}
		propStyle.spriteName=rune.getProp().getStyle();
		// At the rune's level limit, the prop label and button1 keep whatever they held before.
		if(rune.getLevel()<Rune.RUNE_LIMIT_LEVEL)
		{
			string propName=Translator.trans("WindowMagic_diamond",seedProp.getName(),rune.getPropNum ().ToString(),
		              	Player.self.getBundle().getPropCount(rune.getPropSid ()).ToString());
			// With too few props, button1 becomes a buy button and the count text turns red
			// ([ff0101]); otherwise it becomes the strengthen button and the text turns green.
			if(Player.self.getBundle().getPropCount(rune.getPropSid())<rune.getPropNum())
			{
				button1Label.text=Translator.trans("windowMagic_rune_buyuplevel");
				button1.cmd="CMD_WINDOWMAGIC_RUNE_BUYUPLEVEL";
				propNameLabel.text=setLabelColor(propName,true,"[ff0101]","[01ff01]");
			}else
			{
				button1Label.text=Translator.trans("UnionSc1_10");
				button1.cmd="CMD_WINDOWMAGIC_RUNE_STRONGTH";
				propNameLabel.text=setLabelColor(propName,false,"[ff0101]","[01ff01]");	
			}
		}
		probSucLabel.text=Translator.trans("WindowMagic_rune_lucedesc");
		//order
		orderStyle.spriteName=rune.getOrderProp().getStyle();
		orderPorpNameLabel.text=Translator.trans("WindowMagic_diamond",rune.getOrderProp().getName(),rune.getOrderNeedNum().ToString(),
               Player.self.getBundle().getPropCount(rune.getOrderSid()).ToString());	

		// The same choice is made for the order material: a buy-order button with red text, or the
		// update-order button with green text.
		if(Player.self.getBundle().getPropCount(rune.getOrderSid())<rune.getOrderNeedNum())
		{
			buttonLabel.text=Translator.trans("windowMagic_rune_buyuporder");
			button.cmd="CMD_WINDOWMAGIC_RUNE_BUYUPORDER";
			orderPorpNameLabel.text=setLabelColor(orderPorpNameLabel.text,true,"[ff0101]","[01ff01]");
		}else
		{
			buttonLabel.text=Translator.trans("WindowMagic_updateOrder");
			button.cmd="CMD_WINDOWMAGIC_RUNE_UPDATEORDER";
			orderPorpNameLabel.text=setLabelColor(orderPorpNameLabel.text,false,"[ff0101]","[01ff01]");
		}

		orderPropSucLabel.text=Translator.trans("WindowMagic_rune_lucedesc");
	
		// At the level limit, both bars show an empty 0 out of 10.
		if(rune.getLevel()<Rune.RUNE_LIMIT_LEVEL)
		{
			luckProgress.SetData(rune.getLuckValue(),rune.getNextLuckHighLimit());
			LuckProgress1.SetData(rune.getLuckValue(),rune.getNextLuckHighLimit());
		}
		else{
			luckProgress.SetData(0,10);
			LuckProgress1.SetData(0,10);
		}
		// Must run last, because it overrides the button states and zeroes one of the luck bars
		// set above.
		setUpdateLabel();
	}

	public void setSpriteBack()
	{
		buttonSprite.spriteName="icon_button_44";
		button1Sprite.spriteName="icon_button_44";
	}
	
	/// <summary>
	/// Decides which upgrade is available. When the level within the order equals getMaxOrderLevel
	/// and a higher order exists, only the order button works and luckProgress is zeroed. In every
	/// other case only button1 works and LuckProgress1 is zeroed. It also records
	/// currentNeedOrderLevel and nowButton.
	/// </summary>
	private void setUpdateLabel()
	{
		int[] orderLevels=rune.getOrderLevels();
		//order
		string orderName=string.Empty;
		string orderName1=string.Empty;
		
		string ruleName="WindowMagic_order"+orderLevels[0];
		
		orderName=Translator.trans(ruleName);

		orderName1=orderName;
			
		currentNeedOrderLevel=orderLevels[0];
		
		string updateLevel=string.Empty;
		string updateOrder=string.Empty;
		
		
		// For example, with a maximum order level of 10 and a maximum order of 5, {3, 10} opens
		// the order upgrade, while {5, 10} falls to the else branch and shows the max-step text.
		if(orderLevels[1]==rune.getMaxOrderLevel() && orderLevels[0]!=rune.getMaxOrder())
		{
			orderName=ColorKit.setLabelColor(orderName,orderLevels[0]-1);
			updateOrder=Translator.trans("WindowMagic_UpdateLevel",orderName,rune.getMaxOrderLevel().ToString());
			updateOrder=setLabelColor(updateOrder,true,"[118c0a]","[7d7d7d]");
			button.gameObject.GetComponent<BoxCollider>().enabled=true;
			nowButton=button.gameObject;
			// Enabled labels get the opaque colour 221,210,165; disabled ones get grey 125,125,125
			// with alpha 125.
			buttonLabel.color=new Color32(221,210,165,255);
			button1.gameObject.GetComponent<BoxCollider>().enabled=false;
			luckProgress.SetData(0,10);
			button1Label.color=new Color32(125,125,125,125);
			setSpriteBack();

			orderName1=Translator.trans("WindowMagic_order"+(rune.getOrder()+1));
			// The order upgrade aims at the next order, so the required order becomes the current
			// order + 1.
			currentNeedOrderLevel=rune.getOrder()+1;
			updateLevel=Translator.trans("WindowMagic_Update",orderName1);
			updateLevel=setLabelColor(updateLevel,false,"[118c0a]","[7d7d7d]");
		}else
		{
			if(orderLevels[0]==rune.getMaxOrder())
			{
				updateOrder=Translator.trans("WindowMagic_MaxStep");
			}else
			{
				updateOrder=Translator.trans("WindowMagic_UpdateLevel",orderName,rune.getMaxOrderLevel().ToString());
			}
			updateOrder=setLabelColor(updateOrder,false,"[118c0a]","[7d7d7d]");
			
			button.gameObject.GetComponent<BoxCollider>().enabled=false;
			buttonLabel.color=new Color32(125,125,125,125);
			LuckProgress1.SetData(0,10);
			button1.gameObject.GetComponent<BoxCollider>().enabled=true;
			nowButton=button1.gameObject;
			button1Label.color=new Color32(221,210,165,255);
			setSpriteBack();
			orderName1=ColorKit.setLabelColor(orderName1,orderLevels[0]-1);
			// The level text is the upgrade prompt below Rune.RUNE_LIMIT_LEVEL and the max-level
			// notice at it.
			if(rune.getLevel()<Rune.RUNE_LIMIT_LEVEL)
			{
				updateLevel=Translator.trans("WindowMagic_Update",orderName1);
			}else{
				updateLevel=Translator.trans("WindowMagic_MaxLevel");
			}
			updateLevel=setLabelColor(updateLevel,true,"[118c0a]","[7d7d7d]");
		}
		


		orderUpdateLabel.text=updateOrder;
		
		propUpdateLabel.text=updateLevel;
	}

	/// <summary>
	/// Wraps str in an NGUI colour tag, colorA when isShow is true and colorB otherwise, closed by
	/// [-]. For example, ("x", true, "[ff0101]", "[01ff01]") gives "[ff0101]x[-]".
	/// </summary>
	private string setLabelColor(string str,bool isShow,string colorA,string colorB)
	{
		string tempStr=null;
		
		if(isShow){
			tempStr=(colorA+str+"[-]");
		}else{
			tempStr=(colorB+str+"[-]");
		}
		return tempStr;
	}
	//升级
	private void UpdateLevel()
	{
		// checkUp must return 0. Any other code is shown as tip WindowMagic_updateErro plus that
		// code, and no request is sent.
		int sum = rune.checkUp();		
		if (sum != 0) {
			Tips.show(Translator.trans ("WindowMagic_updateErro" + sum));
			return;
		}
		WindowLoadingManager.OpenLoading();
		ByteBuffer reqBB = new ByteBuffer ();
		// Request 1034 mode 1 carries the rune sid as a short; the loading screen stays open until
		// the updateMagicLevel reply closes it.
		reqBB.writeByte (1);
		reqBB.writeShort (runeSid);
		ActionEvent ev = new ActionEvent(this,"updateMagicLevel");
		DataAccessHandler.instance.access(TcpManager.connect,1034,reqBB,ev);
	}
	
	/// <summary>
	/// Handles three replies: updateMagicLevel for a plain upgrade, singlePropPrice for a price
	/// lookup, and buyUpLevel for a gold purchase with upgrade.
	/// </summary>
	public void action(ActionEvent actionEvent)
	{		
		string action = (string)actionEvent.action;
		
		if (action == "updateMagicLevel") {

				if (actionEvent.isOK()) {  
					WindowLoadingManager.CloseLoading();
					
					ByteBuffer tempBB = (ByteBuffer)actionEvent.parameter;
					
					// Reply layout: a success boolean, followed on failure by an int luck
					// increase.
					bool suc=tempBB.readBoolean();

					// The props are spent whether or not the upgrade succeeds.
					rune.decrProp();
					Log.info("IT IS bool suc==:"+suc);
						if(suc){
						rune.uplevel();
						rune.addEffect(Player.self.getManorBases());
						// Success resets the rune's luck; failure adds the server's luckValue to
						// it instead.
						rune.clearLuckValue();
							if(levelStatus==LEVELUPDAET){
							Tips.show("@WindowMagic_rune_updatelevelsuc");
							}else{
							Tips.show("@WidnowMagic_rune_updateordersuc");
							}
						SuccessEffectObj();
						}else{
						int luckValue=tempBB.readInt();
						rune.incrLuckValue(luckValue);
						}
						update();
				}else{
					DataAccessException ex = actionEvent.parameter as DataAccessException;
					Log.error ("Get user info error ,error="+ex.Message, ex);
					NetErrorManager.Instance.NetErrorPrograss (ex);
				}			
		}else if(action =="singlePropPrice"){

			if(actionEvent.isOK())
			{
				
				// The rune from the event becomes the current rune, so sureBuyUp works on the rune
				// the price was asked for.
				Rune temprune=(Rune)actionEvent.getTemp();
				int proptSid=temprune.getPropSid();
				int num=temprune.getPropNum();

				int mynum=Player.self.getBundle().getPropCount(proptSid);
				ByteBuffer tempBB = (ByteBuffer)actionEvent.parameter;
				price=tempBB.readInt();
				this.rune=temprune;
				if(map.get(proptSid)==null)
				{
					
					// On the first purchase of this prop, an alert shows the total (num - mynum) *
					// price, for example (10 - 4) * 30 = 180; confirming calls sureBuyUp, which
					// caches the price.
					Alert.show("@alert", Translator.trans("windowMagic_rune_buyNotice", ((num-mynum)*price).ToString ()),new Alert.YesFun(sureBuyUp),"@ok","@cancle");
				}else
				{
					sureBuyUp();
				}

			}else
			{
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				// On failure, an alert appears only for the messages DataAccessHandler.err2 and
				// err3.
				if(ex.Message.Equals(DataAccessHandler.err2)||ex.Message.Equals(DataAccessHandler.err3))
				{
					Alert.show("@error",ex.Message);
				}
			}
		}else if(action =="buyUpLevel")
		{
			// nowButton's collider is turned back on for every reply, success or error.
			nowButton.GetComponent<BoxCollider>().enabled=true;
			if(actionEvent.isOK()){
				WindowLoadingManager.CloseLoading();
				ByteBuffer tempBB = (ByteBuffer)actionEvent.parameter;
				// Flag 0 carries the upgrade result: a success boolean, an int luck value on
				// failure, then gold and system gold as ints. Flags 1 to 3 show the money,
				// goods-not-found and bag-space tips without redrawing.
				int flag=(int)tempBB.readUnsignedByte();
				
				if(flag==0){
					
					
					bool suc=tempBB.readBoolean();
					Log.info("IT IS bool suc==:"+suc);
					if(suc){
						rune.uplevel();
						rune.addEffect(Player.self.getManorBases());
						rune.clearLuckValue();
						if(levelStatus==LEVELUPDAET){
							Tips.show("@WindowMagic_rune_updatelevelsuc");
						}else{
							Tips.show("@WidnowMagic_rune_updateordersuc");
						}
						SuccessEffectObj();
					}else{
						int luckValue=tempBB.readInt();
						rune.incrLuckValue(luckValue);
					}
					// The new gold totals come from the server and replace the local values, so
					// the client does not subtract finalprice itself.
					int golds = tempBB.readInt ();
					int systemGold = tempBB.readInt ();
					Player.self.setGold(golds);
					Player.self.setSystemGold(systemGold);
					update();
					
				} else if (flag == 1) {
					Tips.show("@windowGoodsMoneyErrorTitle");
				}else if (flag == 2) {
					Tips.show("@GoodsNotFound");
				}else if(flag==3){
					Tips.show("@BackpackNotEnoughSpace");
				
				}
				
			}else{
				DataAccessException ex = actionEvent.parameter as DataAccessException;
				Log.error ("Get user info error ,error="+ex.Message, ex);
				NetErrorManager.Instance.NetErrorPrograss (ex);
			}
		}
	}

	/// <summary>
	/// Spawns the Rabbit/fire prefab from Resources at scale 1 and z -4500, keeping its x and y.
	/// </summary>
	private void SuccessEffectObj()
	{
		GameObject activeObj=GameObject.Instantiate(Resources.Load("Rabbit/fire")) as GameObject;
		activeObj.transform.parent=activeObj.transform;
		activeObj.transform.localScale=new Vector3(1,1,1);
		activeObj.transform.localPosition=new Vector3(activeObj.transform.localPosition.x,activeObj.transform.localPosition.y,-4500);
	}

	
	/// <summary>
	/// 变化事件,触发调用.
	/// </summary>
	/// <param name="source">来源.</param>
	/// <param name="type">类型.</param>
	/// <param name="value">值.</param>
	public void change(object source,int type,int value)
	{

	}
	
	/// <summary>
	/// 变化事件,触发调用.
	/// </summary>
	/// <param name="source">来源.</param>
	/// <param name="type">类型.</param>
	/// <param name="v1">V1.</param>
	/// <param name="v2">V2.</param>
	public void change(object source,int type,int v1,int v2)
	{
	
	}
	
	/// <summary>
	/// These overloads are empty; only change(source, type) reacts to events in this panel.
	/// </summary>
	public void change(object source,int type,int v1,int v2,int v3)
	{
		
	}
	
	public void change(object source,int type,int v1,long v2,int v3)
	{
		
	}
	
	/// <summary>
	/// 变化事件,触发调用.
	/// </summary>
	/// <param name="source">来源.</param>
	/// <param name="type">类型.</param>
	/// <param name="value">值.</param>
	public void change(object source,int type,object value)
	{	
		
	}
	
	/// <summary>
	/// 变化事件,触发调用
	/// </summary>
	/// <param name="source">来源.</param>
	/// <param name="type">类型.</param>
	/// <param name="v1">V1.</param>
	/// <param name="v2">V2.</param>
	public void change(object source,int type,object v1,object v2)
	{

	}
	
	public void change(object source,int type,object v1,object v2,object v3)
	{
	
	}
	

}
