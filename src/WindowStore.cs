/*
 * Drives the store window. initStore takes the goods list from GameDataPort, sets up
 * allDietScroller for it, and then sorts the goods into three category lists by prop type.
 * Scrollers draw rows by calling a referesh method with a row index; each one builds a Prop from
 * the goods sid and fills that row's StoreBox. Tab events arriving through change(source, type)
 * redraw allDietScroller from the full list or one category list, and an info event opens the
 * store dialog for a button's goods. Start registers with the WindowGoods window, and OnDestroy
 * removes that listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowStore:MonoBehaviour,ActionListener,ChangeListener
{
	/// <summary>
	/// Event type codes matched against the type argument of change(source, type).
	/// </summary>
	private const int STORE_REFRESH = 4005;
	private const int STORE_TREASURE_REFRESH = 4006;
	private const int STORE_ADD_REFRESH = 4007;
	private const int STORE_OTHER_REFRESH = 4008;
	private const int STORE_ALL_SHOW = 4011;
	private const int STORE_SHOW_INFOR = 4013;

	//	初始化预制体
	public GameObject[] ItemsRoot = new GameObject[4];
	//	显示初始化的数据
	public GameObject storegoodsPrefabs;
	//	更改条目高宽，是否缩放具体请参考DietScroller类
	public DietScrollerV allDietScroller;
	public DietScrollerV treasScroller;
	public DietScrollerV additionScroller;
	public DietScrollerV otherScroller;
	//	用来显示从数据库中读出的原始数据
	public GameObject[] showGameObject = new GameObject[2];

	//	窗体
	private WindowBase _window;

	Hashtable storageTable = new Hashtable();
	List<GameObject> storageList = new List<GameObject>();

	/// <summary>
	/// Category lists for prop types 1, 2 and 3, rebuilt by ShowStoreGoods; goods of any other type
	/// appear only in the full list.
	/// </summary>
	List<StoreGoodsIDMoney> addGoods = new List<StoreGoodsIDMoney>();
	List<StoreGoodsIDMoney> treasureGoods = new List<StoreGoodsIDMoney>();
	List<StoreGoodsIDMoney> otherGoods = new List<StoreGoodsIDMoney>();

	TimerEvent timeEvent;
	private Prop storegoodsProp;
	/// <summary>
	/// Null until initStore runs, yet change and refereshData read its Length and entries, so
	/// initStore has to come first.
	/// </summary>
	private StoreGoodsIDMoney[] StoreAllGoods;
	private int initGoodNum;
	private int addition;
	private int treasure;
	private int other;
	private bool needUpdate;

	//	场景初始化
	void Start ()
	{
_window = WindowManager.getWindow("WindowGoods");
			_window.addListener(this);
//初始化
		SetRootShow (true, false, false, false);
	}

	public void refereshData (GameObject obj, int i)
	{
		// i is the row index from the scroller and must be below the count it was given. i % 2
		// alternates the row background; for example, rows 0, 1 and 2 get 0, 1 and 0.
		Prop prop = (Prop)Prop.factory.newSample (StoreAllGoods [i].goodssId);
		obj.GetComponent<StoreBox>().InitShowBox(prop,StoreAllGoods[i].goodsPrice,i % 2);
	}

	/// <summary>
	/// Like refereshData but reads treasureGoods, so it must be paired with treasureGoods.Count;
	/// the add and other versions likewise pair with their own lists.
	/// </summary>
	public void refereshtreasureData (GameObject obj, int i)
	{
		Prop prop = (Prop)Prop.factory.newSample (treasureGoods [i].goodssId);
		obj.GetComponent<StoreBox>().InitShowBox(prop,treasureGoods[i].goodsPrice,i % 2);
	}

	public void refereshAddData (GameObject obj, int i)
	{
		Prop prop = (Prop)Prop.factory.newSample (addGoods [i].goodssId);
		obj.GetComponent<StoreBox>().InitShowBox(prop,addGoods[i].goodsPrice,i % 2);
	}

	public void refereshOtherData (GameObject obj, int i)
	{
		Prop prop = (Prop)Prop.factory.newSample (otherGoods [i].goodssId);
		obj.GetComponent<StoreBox>().InitShowBox(prop,otherGoods[i].goodsPrice,i % 2);
	}

	public void initStore ()
	{
		SetRootShow (true, false,false,false);
		showGameObject[0].SetActive (true);
		showGameObject[1].SetActive (true);
		StoreAllGoods = GameDataPort.Instance.StoreAllGoods;
		// The scroller gets the full count and calls refereshData back for the rows it displays.
		allDietScroller.initScroll (new CallBackGI (refereshData), StoreAllGoods.Length);
		// Sorting runs after the scroll is set up and refills the category lists.
		ShowStoreGoods ();
	}

	/// <summary>
	/// Clears the rows under the stroeallgoodsroot tag, then sends request 1015 with
	/// ShopPortDef.SHOW_LIST, using an event named showStoreGoodsList.
	/// </summary>
	void SendData ()
	{
		showGameObject [0].SetActive (true);
		showGameObject [1].SetActive (true);
		DestroyChild ("stroeallgoodsroot");

		ByteBuffer reqBB = new ByteBuffer ();
		reqBB.writeByte (ShopPortDef.SHOW_LIST);
		ActionEvent ev = new ActionEvent (this, "showStoreGoodsList");

		DataAccessHandler.instance.access (TcpManager.connect, 1015, reqBB, ev);		
	}

	/// <summary>
	/// Re-shows each row in storageList, renames it to its index as six digits (0 becomes 000000)
	/// so the names sort in list order, and alternates its background by parity.
	/// </summary>
	public void activeStore ()
	{
		showGameObject [0].SetActive (true);
		showGameObject [1].SetActive (true);
		int tempCount = 0;
		for (int i = 0; i < storageList.Count; i++) {
			GameObject go = storageList [i];
			go.SetActive (true);
			go.GetComponent<StoreBox> ().SetBackSprite (tempCount % 2);
			go.name = tempCount.ToString ("D6");
			tempCount++;
		}
	}

	public void change (object source, int type)
	{
		if (type == STORE_ALL_SHOW) {
			showGameObject [0].SetActive (true);
			showGameObject [1].SetActive (true);
			SetRootShow (true, false,false,false);
			// All tab: only the all-goods root is made active, then the full list is redrawn.
			allDietScroller.updateAllData (new CallBackGI (refereshData), StoreAllGoods.Length);
		} else if (type == STORE_SHOW_INFOR) {
			NGUI_buttonBase button = source as NGUI_buttonBase;
			// The button's data must be a GoodsIDMoney or the cast throws. The dialog is looked up
			// by tag right after openWindow, so openWindow must have created it by then.
			GoodsIDMoney prop = (GoodsIDMoney)button.data;
			WindowManager.openWindow ("WindowStoreDialog");
			WindowStoreDialog windowStoreInfo=GameObject.FindWithTag("WindowStoreDialog").GetComponent<WindowStoreDialog>();
			windowStoreInfo.SetData(prop);
		} else if (type == STORE_REFRESH) {
			allDietScroller.updateAllData (new CallBackGI (refereshData), StoreAllGoods.Length);
		} else if (type == STORE_ADD_REFRESH) {
			
			// The category tabs reuse allDietScroller, passing a category callback together with
			// that same list's count.
			allDietScroller.updateAllData (new CallBackGI (refereshAddData), addGoods.Count);
		}else if (type == STORE_TREASURE_REFRESH) {
			
			allDietScroller.updateAllData (new CallBackGI (refereshtreasureData), treasureGoods.Count);
		}else if (type == STORE_OTHER_REFRESH) {
			allDietScroller.updateAllData (new CallBackGI (refereshOtherData), otherGoods.Count);
		}
	}

	void SetRootShow (bool isAllTrue, bool isAddTrue, bool isTreTure,bool isOtherTrue)
	{
		ItemsRoot [0].SetActive (isAllTrue);
		ItemsRoot [1].SetActive (isAddTrue);
		ItemsRoot [2].SetActive (isTreTure);
		ItemsRoot [3].SetActive (isOtherTrue);
	}

	public void ShowStoreGoods ()
	{
		Prop propDef = null;
		string tmpName = string.Empty;
		// An empty goods list leaves the category lists and initGoodNum as they were.
		if (StoreAllGoods.Length > 0) {
			initGoodNum = StoreAllGoods.Length;
			addGoods.Clear ();
			treasureGoods.Clear ();
			otherGoods.Clear ();
			for (int i = 0; i < StoreAllGoods.Length; i++) {

				propDef = (Prop)Prop.factory.newSample (StoreAllGoods [i].goodssId);

				if (propDef.getTheirType () == 1) {
					addGoods.Add (StoreAllGoods [i]);
				} else if (propDef.getTheirType () == 2) {
					treasureGoods.Add (StoreAllGoods [i]);
				}
				else if(propDef.getTheirType () == 3) 
				{
					otherGoods.Add (StoreAllGoods [i]);
				}
			}
		}
	}
	public void action (ActionEvent actionEvent)
	{
		string action = (string)actionEvent.action;

	}
	public void setNeedUpdate(bool needUpdate){
		this.needUpdate = needUpdate;
	}

	/// <summary>
	/// Destroy only takes effect at the end of the frame, so childCount stays fixed during the loop
	/// and every child is visited.
	/// </summary>
	void DestroyChild (string parentsName)
	{
		GameObject go = GameObject.FindWithTag (parentsName);
		if (go != null) {
			for (int i = 0; i < go.transform.childCount; i++) {
				GameObject childGo = go.transform.GetChild (i).gameObject;
				Destroy (childGo);
			}
		}
	}

	
	void OnDestroy ()
	{
			// Removes this component from the window's listeners so the window stops calling it
			// after destruction.
			if(_window != null)
				_window.removeListener(this);
	}

	/// <summary>
	/// 变化事件,触发调用
	/// </summary>
	/// <param name="source">来源.</param>
	/// <param name="type">类型.</param>
	/// <param name="value">值.</param>
	public void change (object source, int type, int value)
	{
	}
	
	/// <summary>
	/// 变化事件,触发调用.
	/// </summary>
	/// <param name="source">来源.</param>
	/// <param name="type">类型.</param>
	/// <param name="v1">V1.</param>
	/// <param name="v2">V2.</param>
	public void change (object source, int type, int v1, int v2)
	{
	}

	/// <summary>
	/// These overloads are empty; only change(source, type) reacts to events here.
	/// </summary>
	public void change (object source, int type, int v1, int v2, int v3)
	{
	}

	public void change (object source, int type, int v1, long v2, int v3)
	{
	}
	
	/// <summary>
	/// 变化事件,触发调用.
	/// </summary>
	/// <param name="source">来源.</param>
	/// <param name="type">类型.</param>
	/// <param name="value">值.</param>
	public void change (object source, int type, object value)
	{
	}
	
	/// <summary>
	/// 变化事件,触发调用
	/// </summary>
	/// <param name="source">来源.</param>
	/// <param name="type">类型.</param>
	/// <param name="v1">V1.</param>
	/// <param name="v2">V2.</param>
	public void change (object source, int type, object v1, object v2)
	{
	}
	
	/// <summary>
	/// 变化事件,触发调用
	/// </summary>
	/// <param name="source">来源.</param>
	/// <param name="type">类型.</param>
	/// <param name="v1">V1.</param>
	/// <param name="v2">V2.</param>
	public void change (object source, int type, object v1, object v2, object v3)
	{
	}	
}
