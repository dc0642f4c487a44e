/*
 * Lists the player's wounded soldiers and lets them be cured one type at a time or all at once,
 * paying either gold or money. Button commands arrive through change, which routes to one of four
 * cure methods. Each method runs a local check and, when it passes, stores what to cure in
 * _cureSid, _cureType and _cureRange before showing a confirmation alert. The alert's OK callback,
 * cureSoldier, sends the request, and the reply is handled in action, which applies the new
 * balances and soldier lists, reports the result and rebuilds the list through update. Start must
 * run first because it caches the manor data and registers with the army window; OnDestroy
 * unregisters.
 */
using UnityEngine;

public class PanelCureArmy : MonoBehaviour, IView,ActionListener,ChangeListener
{
	public GameObject allCure;
	public GameObject content ;
	public UIGrid grid ;
	private ManorBases _manorBases;
	public GameObject firstItem;
	private windowReadyFight _window;

	/// <summary>
	/// Sid of the single soldier type to cure. It is only set by goldCureSolider and
	/// moneyCureSolider, and only sent when _cureRange is 1.
	/// </summary>
	private int _cureSid;
	/// <summary>
	/// Payment kind: 1 for gold, 2 for money. It is written as the second byte of the cure request.
	/// </summary>
	private int _cureType;
	/// <summary>
	/// Scope of the cure: 1 for one soldier type, 2 for all wounded. It picks the request layout in
	/// cureSoldier.
	/// </summary>
	private int _cureRange;

	void Start ()
	{

		Player player = Player.self;
		_manorBases = player.getManorBases ();
		_window = WindowManager.getWindow("WindowArmy") as windowReadyFight;
		_window.addListener (this);
		update ();

	}
	 
	/// <summary>
	/// Removes every row except firstItem, which is the "cure all" row that survives each rebuild.
	/// </summary>
	public void clearGrids(){
		foreach (Transform t in grid.transform) {
			if(firstItem != t.gameObject)
			{
			Destroy (t.gameObject);
			}
				
			}
		}

	public void update ()
	{
		// Becomes true once at least one soldier row is added, and decides whether the cure-all
		// row is shown.
		bool isCure=false;
		firstItem.GetComponent<WeakAllSoldierItem> ().update ();
		if (_manorBases != null) {
			clearGrids();
			Soldier[] soldiers = _manorBases.getWoundeds();
			for(int i=0;i<soldiers.Length;i++)
			{
				// Null entries and soldiers with a count of zero or less get no row, so wounded
				// [null, 5 soldiers, 0 soldiers] yields a single row.
				if(soldiers[i]==null||soldiers[i].getNums()<=0){continue;};
				GameObject go = ResourceManager.instance.creatGameObject("scenes/SceneMission/WeakSoldierItem");
				WeakSoldierItem item = go.GetComponent<WeakSoldierItem>();
				item.soldier=soldiers[i];
				// After parenting, scale and position are reset so that the grid can place the row
				// when repositionNow runs.
				go.transform.parent = grid.transform;
				go.transform.localScale= Vector3.one;
				go.transform.localPosition = Vector3.zero;
				item.update();
				isCure=true;
				
			}
			
			}

		// With no rows to show, the cure-all row is hidden as well.
		firstItem.SetActive(isCure);

		grid.repositionNow = true;
	}


	public void goldCureSolider (Soldier soldier)
	{

		// Mode 1 checks a gold payment. Result 0 means the cure is allowed, 1 means the player
		// lacks gold, and any other code goes to showResult.
		int result = _manorBases.checkTreatWounded (Player.self, soldier.getSid(), 1);
		int gold = _manorBases.getCostGold (soldier, soldier.getNums ());
		// A cost of zero or less is shown and prompted as 1 gold, so the prompt never reads 0.
		// This matches the price shown in WeakSoldierItem.
		gold = gold <= 0 ? 1 : gold;

		if (result == 0) {
			_cureSid = soldier.getSid ();
			_cureType=1;
			_cureRange=1;
			Alert.show("@alert",Translator.trans("Curing soldier desc1",gold+"",soldier.getName()),cureSoldier,cancleFun);


		} else if (result == 1) {
			// A gold shortfall opens the gold-lack prompt with the needed amount instead of an
			// error text.
			GoldLackKit.noGold ("WindowMagicT10", gold.ToString ());
		} else {
			showResult(result);
		}


	}

	public void moneyCureSolider (Soldier soldier)
	{

		// Mode 0 checks a money payment. There is no separate shortfall branch, so every nonzero
		// code goes to showResult.
		int result = _manorBases.checkTreatWounded (Player.self, soldier.getSid(), 0);
		int money = _manorBases.getCostMoney (soldier, soldier.getNums ());
		if (result == 0) {
			_cureSid = soldier.getSid ();
			_cureType=2;
			_cureRange=1;
			Alert.show("@alert",Translator.trans("Curing soldier desc2",StringKit.intToThousand(money),soldier.getName()),cureSoldier,cancleFun);
		
		}else{
			showResult(result);
		}
	}

	public void goldCureAllSolider()
	{
		int result = _manorBases.checkAllTreatWounded (Player.self,1);
		int gold = _manorBases.getAllCostGold ();
		gold = gold <= 0 ? 1 : gold;
		if (result == 0) {
			
			// _cureSid is left untouched because the all-soldier request built in cureSoldier
			// carries no sid.
			_cureType=1;
			_cureRange=2;
			Alert.show("@alert",Translator.trans("Curing soldier desc3",gold+""),cureSoldier,cancleFun);
		
		} else if (result == 1) {
			GoldLackKit.noGold ("WindowMagicT10", gold.ToString ());
		} else {
			showResult(result);
		}
	}
	
	public void moneyCureAllSolider()
	{
		int result = _manorBases.checkAllTreatWounded (Player.self,0);
		int money = _manorBases.getAllCostMoney ();
		if (result == 0) {
			_cureType=2;
			_cureRange=2;
			Alert.show("@alert",Translator.trans("Curing soldier desc4",StringKit.intToThousand(money)),cureSoldier,cancleFun);
			
		}else{
			showResult(result);
		}
	}

	/// <summary>
	/// Result 0 shows a success tip. Any other code is appended to a translation key, so result 3
	/// looks up "Curing soldier failed3".
	/// </summary>
	public void showResult(int result)
	{
		if (result == 0) {
			//治疗成功
			Tips.show("@Curing soldier success");
		}else
		{
			//治疗失败
			string desc = "Curing soldier failed" + result;
			
			Alert.show("@alert",Translator.trans(desc));
		}


	}
	public void action (ActionEvent actionEvent)
	{
		// 开始治疗
		string action = (string)actionEvent.action;
		if (action=="cureSoldier") {
			if (actionEvent.isOK ()) {
				WindowLoadingManager.CloseLoading ();
				
				//治疗士兵成功
				
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				// Reply layout: first a flag byte. Only when the flag is 0 do three ints follow
				// (gold, system gold, money), then the soldier list and the wounded list, and they
				// must be read in that order.
				int flag = data.readByte ();
				if (flag == 0) {
					int gold = data.readInt ();
					int systemGold = data.readInt ();
					int money = data.readInt ();
					
					Player.self.getManorBases ().setMoney (money);
					Player.self.setGold (gold);
					Player.self.setSystemGold (systemGold);
					
					Player.self.getManorBases ().bytesReadSoldiers (data);
					Player.self.getManorBases ().bytesReadWoundeds (data);

					//0成功
				}
				// A nonzero server flag goes through the same failure texts as the local check
				// codes.
				showResult(flag);
				// Once no wounded remain, the panel calls the army window's FigthButtonDown.
				if( Player.self.getManorBases ().getCurrentWoundeds()==0)
				{
					_window.FigthButtonDown();
				}


			} else {
				DataAccessException exception = actionEvent.parameter as DataAccessException;
				Log.error ("cureSoldier is error,message=" + exception.Message, exception);
				NetErrorManager.Instance.NetErrorPrograss (exception);
			}
		}
		// update runs after every action that reaches this panel, not only cure replies, so the
		// list is always rebuilt.
		update ();
	}

	/// <summary>
	/// Opens the loading overlay, which action closes when a successful reply arrives. For message
	/// 1006, a single cure is sent as byte 2, the cure type and a short sid; a cure-all is sent as
	/// byte 3 and the cure type.
	/// </summary>
	private void cureSoldier ()
	{
		WindowLoadingManager.OpenLoading ();
		if (_cureRange == 1) {
			ByteBuffer data = new ByteBuffer ();
			data.writeByte (2);
			data.writeByte (_cureType);
			data.writeShort(_cureSid);
			ActionEvent actionEvent = new ActionEvent (this, "cureSoldier");
			DataAccessHandler.instance.access (TcpManager.connect, 1006, data, actionEvent);
		} else {
			ByteBuffer data = new ByteBuffer ();
			data.writeByte (3);
			data.writeByte (_cureType);
			ActionEvent actionEvent = new ActionEvent (this, "cureSoldier");
			DataAccessHandler.instance.access (TcpManager.connect, 1006, data, actionEvent);
		}
	}
	/// <summary>
	/// Cancel callback for the confirmation alert; it does nothing, and the stored _cure fields are
	/// overwritten by the next cure request.
	/// </summary>
	private void cancleFun ()
	{
		
	}
	private void OnDestroy ()
	{
		_window.removeListener (this);
	}
	/// <summary>
	/// Per-item commands find their Soldier in the button's data, which the WeakSoldierItem.soldier
	/// setter put there. Cure-all commands need no source.
	/// </summary>
	public void change (object source, int type)
	{
		if (type == (int )ButtonCommand.CMD_CURE_ITEM_MONEY) {
			NGUI_buttonBase button = (NGUI_buttonBase)source;
			Soldier s = button.data as Soldier;
			moneyCureSolider(s);

		} else if (type == (int )ButtonCommand.CMD_CURE_ITEM_GOLD) {
			NGUI_buttonBase button = (NGUI_buttonBase)source;
			Soldier s = button.data as Soldier;
			goldCureSolider (s);
		
		} else if (type == (int )ButtonCommand.CMD_CURE_ALL_MONEY) {
			moneyCureAllSolider();
		} else if (type == (int )ButtonCommand.CMD_CURE_ALL_GOLD) {
			goldCureAllSolider();
		}
		
	}
	
	/// <summary>
	/// This overload and the ones below satisfy ChangeListener and ignore their input.
	/// </summary>
	public void change (object source, int type, int value)
	{
	}

	public void change (object source, int type, int v1,int v2)
	{
	}

	public void change (object source, int type, int v1,int v2, int v3)
	{
	}


	
	public void change (object source, int type, int v1,long v2, int v3)
	{
	}
	
	
	public void change (object source, int type, object  value)
	{
	}
	
	public void change (object source, int type, object  v1,object v2)
	{
	}
	

	
	public void change (object source, int type, object  v1,object v2,object v3)
	{
    }
}
