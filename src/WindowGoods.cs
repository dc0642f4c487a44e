/*
 * Shows the player's bag as four filtered lists (all, type 1, type 2, type 3) through one shared
 * scroller, and switches the window between that bag page and an embedded store. InitPacageBox
 * rebuilds the lists from the player's props, then ClickAllRoot gives the scroller a row callback
 * and a count for the selected list. Tab events in change pick the page or the list. curTabIndex
 * records which page is showing, so that returning to the bag rebuilds rows only after the store
 * page has cleared them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 背包&商店视图
/// </summary>
public class WindowGoods : NGUI_windowBase
{
	Prop[] pacage;

	public UIDraggablePanel packgeDragPanel;

	public UIGrid packgeContentRoot;

	public UIGrid addRoot;

	public UIGrid treasureRoot;

	public UIGrid otherRoot;

	public UITable storeRoot;

	public Transform pacageParent;

	public Transform storeParent;

	public NGUI_TapContentBase contentBase;
	
	public GameObject taskGuideTarget;
	
	/// <summary>
	/// 0 while the bag page is showing and 1 after ActiveStore; the bag tab reads it to decide
	/// whether to rebuild.
	/// </summary>
	int curTabIndex;
	
	/// <summary>
	/// store需要反复打开关闭,所以用他代替自身
	/// </summary>
	public WindowStore store;

	public NGUI_TapContentBase grourp;
	
	bool isShowLimitStore = false;
	
	private StorageTable storageTable = new StorageTable();

	public Transform[] parents = new Transform[4];

	List<PropUse> allGoods = new List<PropUse>();
	List<PropUse> addGoods = new List<PropUse>();

	List<PropUse> treasureGoods = new List<PropUse>();

	List<PropUse> otherGoods = new List<PropUse>();

	/// <summary>
	/// Selected list: 0 all, 1 type 1, 2 type 2, 3 type 3; -1 until a list is first chosen, which
	/// InitPacageBox treats as 0.
	/// </summary>
	int currentGoodstate = -1;

	public DietScrollerV allDietScroller;

	protected override void begin ()
	{
		base.begin ();
		SceneManager.instance.getScene ().addListener (this);
	}

	public void initGoods ()
	{
		/// 显示背包的box包

		SetRootShow (true, false, false, false);

		RefreashPackBox ();

		curTabIndex = 0;
		
	}

	public override void change (object source, int type, int v1, int v2)
	{
		// Only the event whose values are both zero reruns begin, which registers with the scene
		// again.
		if (type == 104 && v1 == 0 && v2 == 0) {
			begin ();
		}
	}
	
	/// <summary>
	/// Row callback for the scroller: fills row i from allGoods, and i%2 alternates 0 and 1 (row 5
	/// passes 1). The three methods below do the same for the other lists.
	/// </summary>
	public void refereshData(GameObject obj,int i){
		obj.GetComponent<GoodsBox> ().initBox (allGoods[i].prop, allGoods[i].index, this, allGoods[i].istrue, i%2);
	}
	
	public void refereshtreasureData(GameObject obj,int i){
		obj.GetComponent<GoodsBox> ().initBox (treasureGoods[i].prop, treasureGoods[i].index, this, treasureGoods[i].istrue, i%2);
	}
	
	public void refereshAddData(GameObject obj,int i){
		obj.GetComponent<GoodsBox> ().initBox (addGoods[i].prop, addGoods[i].index, this, addGoods[i].istrue, i%2);
	}
	
	public void refereshOtherData(GameObject obj,int i){
		obj.GetComponent<GoodsBox> ().initBox (otherGoods[i].prop, otherGoods[i].index, this, otherGoods[i].istrue, i%2);
	}
	
	void SetRootShow (bool isAllTrue, bool isAddTrue, bool isTreTure, bool isOtherTrue)
	{
		packgeContentRoot.gameObject.SetActive (isAllTrue);
		addRoot.gameObject.SetActive (isAddTrue);
		treasureRoot.gameObject.SetActive (isTreTure);
		otherRoot.gameObject.SetActive (isOtherTrue);
	}

	public override void change (object source, int type)
	{
		base.change (source, type);

		if (type == 14) {
			NGUI_buttonBase tabButton = source as NGUI_buttonBase;


			
			// Returning from the store rebuilds the rows because ActiveStore destroyed them;
			// staying on the bag skips the rebuild.
			if (tabButton.name == "pacageButton") 
			{


				pacageParent.gameObject.SetActive (true);
				storeParent.gameObject.SetActive (false);
				
				SetRootShow (true, false, false, false);
				
				NGUI_TapContentBase contentBase = pacageParent.GetComponentInChildren<NGUI_TapContentBase> ();
				
				contentBase.changeTapPage (contentBase.tapButtonList[0]);
				
				if(curTabIndex != 0)
					
					RefreashPackBox();
				
				curTabIndex = 0;

			}
			else if (tabButton.name == "storeButton")
			{

				ActiveStore();
				
				NGUIPosition.ContinueGuide (new int[]{41});
			}
			else if (tabButton.name == "limitStoreButton")
			{

				//事件会截取掉所以界面会没了
				pacageParent.gameObject.SetActive(false);
				storeParent.gameObject.SetActive(false);
				
			}
		}
		else if(type == 4026)
		{
			// Event types map to lists out of numeric order: 4026 all, 4028 type 1, 4027 type 2,
			// 4029 type 3; choosing the list already showing does nothing.
			if(currentGoodstate == 0)
				return;
			ClickAllRoot(0);
		}
		else if(type == 4028)
		{
			if(currentGoodstate == 1)
				return;
			ClickAllRoot(1);
		}
		
		else if(type == 4027)
		{
			if(currentGoodstate == 2)
				return;
			ClickAllRoot(2);
		}

		else if(type == 4029)
		{
			if(currentGoodstate == 3)
				return;
			ClickAllRoot(3);
		}
	}

	public void ActiveStore(){
		grourp.changeTapPage (grourp.tapButtonList[1]);
		
		// All four roots are switched on before their children are destroyed; afterwards only the
		// all-goods root is left on and the bag page is hidden.
		SetRootShow (true, true, true, true);
		
		packgeContentRoot.transform.destroyImmediateChilds ();

		addRoot.transform.destroyImmediateChilds ();
		
		treasureRoot.transform.destroyImmediateChilds ();

		otherRoot.transform.destroyImmediateChilds ();
		SetRootShow (true, false, false, false);
		pacageParent.gameObject.SetActive (false);
		storeParent.gameObject.SetActive (true);
		
		curTabIndex = 1;

		store.setNeedUpdate(true);
		store.initStore ();
	}

	public void ClickAllRoot(int index){
		
		// The index is stored even when no case matches it, and in that case the scroller is left
		// unchanged.
		currentGoodstate = index;
		
		switch (currentGoodstate) {
		case 0:
			allDietScroller.updateAllData(new CallBackGI(refereshData),allGoods.Count);
			break;
		case 1:
			allDietScroller.updateAllData(new CallBackGI(refereshAddData),addGoods.Count);
			break;
		case 2:
			allDietScroller.updateAllData(new CallBackGI(refereshtreasureData),treasureGoods.Count);
			break;
		case 3:
			allDietScroller.updateAllData(new CallBackGI(refereshOtherData),otherGoods.Count);
			break;
			
		default:
			break;
		}
	}
	
	public void InitPacageBox (Prop[] props)
	{
		
		foreach (Transform child in packgeContentRoot.transform) {
			GameObject.Destroy (child.gameObject);
		}

		allGoods.Clear ();
		addGoods.Clear ();
		otherGoods.Clear ();
		treasureGoods.Clear ();
		PropUse PU;

		string str = String.Empty;

		bool isFirst = true;
		for (int i = 0; i < props.Length; i++) {
			
			// Props with a count of zero or less are skipped, but index keeps the position in
			// props: if props[0] is empty, props[1] becomes allGoods[0] with index 1.
			if (props [i].getNums () <= 0)
				continue;
			PU = new PropUse ();
			PU.prop = props [i];
			PU.index = i;
			if (!props [i].canUse ()) {
				PU.istrue = false;
			}else{
				PU.istrue = true;
			}
				
			
			allGoods.Add (PU);

			// Every shown prop goes into allGoods and into at most one type list; types other than
			// 1, 2 and 3 appear only in allGoods.
			if (props [i].getTheirType () == 1) {
				
				addGoods.Add (PU);
				

			}else if(props [i].getTheirType () == 2){
				
				treasureGoods.Add (PU);
				
			}else if(props [i].getTheirType () == 3){
				
				otherGoods.Add (PU);
			}
			
		}
		
		// Reapplies the current selection so that a refresh keeps the list that was open.
		if(currentGoodstate == -1){
			ClickAllRoot(0);
		}else{
			ClickAllRoot(currentGoodstate);
		}
	}


	public void RefreashPackBox ()
	{
        InitPacageBox (Player.self.getBundle().getProps());
	}
}
