/*
 * Vertical list that creates its item rows only when they scroll into view. Start sizes the
 * BoxCollider to the full list height, so dragging covers every row, and creates the first and
 * last rows. Each frame, Update works out the top visible row from the panel's y offset and adds
 * the rows from one above it through bundle rows below. callBack fills each new row with the data
 * for its index. ItemBase on the prefab is given a range and destroys rows that leave it, except
 * the first and last rows, which are flagged to stay.
 */
using UnityEngine;

public class DietScrollerV:MonoBehaviour{
	public Transform panel;

	public GameObject itemPrefab;


	public int total = 100;//数据总数
	public int bundle = 3;//显示个数
	public float cellWidth = 102;
	public float cellHeight = 102;

	private Vector3 initVector3 = Vector3.zero;
	private Vector4 initVector4 = Vector4.zero;
	
	/// <summary>
	/// Records the panel's starting position and clip range once, so InitPosition can scroll back
	/// to the top. The zero check skips this if it was already set.
	/// </summary>
	private void Awake(){
		if(initVector3==Vector3.zero){
			initVector3 = panel.transform.localPosition;
			initVector4 = panel.GetComponent<UIPanel>().clipRange;
		}
	}
	
	public float posX;
	
	GameObject[] itemList;

	CallBackGI callBack;
	public CallBackGI CallBack{
		set{
			this.callBack = value;
		}
	}
	
	/// <summary>
	/// Removing SpringPanel stops any spring motion that would otherwise pull the panel away from
	/// the reset position.
	/// </summary>
	private void InitPosition(){
		panel.localPosition = initVector3;
		panel.GetComponent<UIPanel>().clipRange = initVector4;
		if(panel.GetComponent<SpringPanel>() != null){
			DestroyImmediate(panel.GetComponent<SpringPanel>());
		}
	}
	
	public void initScroll(CallBackGI caBack,int tot){
		this.callBack = caBack;
		this.total = tot;
	}

	public void updateDate(CallBackGI callB){
		callBack = callB;
		this.updateDate();
	}
	public void updateDate(){
		for (int i = 0; i < itemList.Length; i++) {
			if(itemList[i] == null) continue;
			callBack(itemList[i],i);
		}
	}
	/// <summary>
	/// Resets the scroll position when a different callback is supplied, or when fewer rows than
	/// bundle exist and the panel can be dragged. In either case the old offset could otherwise
	/// leave the rows out of view.
	/// </summary>
	public void updateAllData(CallBackGI caBack,int length){
		this.itemList = new GameObject[length];
		if(
		    (initVector3!=Vector3.zero && callBack!=caBack) 
		    || ( (length<this.bundle)&&(panel.GetComponent<UIDraggablePanel>()!=null))
		    ){
				InitPosition();
		}

		this.callBack = caBack;
		this.updateAllData(length);
	}
	public void updateAllData(CallBackGI caBack,int length,bool istrue){
		this.itemList = new GameObject[length];
		if(
			(initVector3!=Vector3.zero && callBack!=caBack) 
			|| ( (length<this.bundle)&&(panel.GetComponent<UIDraggablePanel>()!=null))||istrue
		){
				InitPosition();
		}
		
		this.callBack = caBack;
		this.updateAllData(length);
	}
	/// <summary>
	/// Destroys every row at once and rebuilds through Start; a length of 0 leaves the list empty.
	/// </summary>
	public void updateAllData(int length){
		this.total = length;
		TransformKit.destroyImmediateChilds(this.transform);
		if(length == 0){
			return; 
		}
		this.Start();
	}
	
	public void UpdateData(int length){
		// total changes only when the list shrinks but still holds more than bundle rows; existing
		// rows are refilled either way.
		if(length<this.itemList.Length && length > this.bundle ){
			this.total = length;
		}
		for (int i = 0; i < itemList.Length; i++) {
			if(itemList[i] == null) continue;
			callBack(itemList[i],i);
		}
	}
	
	public void Start (){
		BoxCollider collider = this.collider as BoxCollider;
		collider.size = new Vector3(cellWidth,cellHeight*total,1);
		// Example with total 100 and cellHeight 102: size 10200 and centre -5049, so the box runs
		// from +51 to -10149 and covers rows 0 to 99 with half a row of margin.
		collider.center = new Vector3(0,-cellHeight*(total-1)/2,0);
		this.itemList = new GameObject[total];
		this.AddItem(0);
		this.AddItem(total - 1);
	}
	
	private void AddItem(int seq){
		// Returns without doing anything for an index out of range, a row that already exists, or
		// a missing callback.
		if(seq <0 || seq>= total) return;
		if(itemList[seq]) return;
		if(this.callBack == null) return;
		GameObject obj = NGUITools.AddChild(this.gameObject,itemPrefab);
		
		
		obj.transform.localPosition = Vector3.up * seq * -cellHeight;
		obj.transform.parent = this.gameObject.transform;
		
		
		this.callBack(obj,seq);
		
		string str = (seq+1).ToString("0000");
		obj.name = "item_"+str;
		
		ItemBase ib = obj.GetComponent<ItemBase>();
		// Rows survive while they sit within bundle rows below the panel top and one row above it.
		ib.min = -bundle*cellHeight;
		ib.max = cellHeight;
		if(seq==0 || seq== total-1){
			ib.on = true;
		}
		itemList[seq] = obj;
	}
	
	private void Update () {
		posX = panel.localPosition.y;
		
		// Example with y 250 and cellHeight 102: 2.45 rounds up to 3, so rows 2 to 5 are ensured
		// when bundle is 3.
		int j = Mathf.Abs(Mathf.CeilToInt(posX/cellHeight));
		for(int i=-1;i<bundle;i++){
			this.AddItem(i+j);
		}
	}
}
