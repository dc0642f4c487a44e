/*
 * Shows a draggable world map built from nine ground tiles in a 3x3 grid under backGround, and
 * fetches building views from the server for the area around the view's center. Drags add to dx
 * and dy, which rePostion clamps before backGround is moved. Each frame, refresh turns dx and dy
 * into page indices px and py and a center tile, and PollingFunction moves a row or column of
 * tiles to the far edge when a page boundary is crossed. When scrolling stops, requestData asks
 * for a rectangle around the center, action parses the reply into buildVOList, and update keeps
 * matching views, destroys the rest and renders new ones over several frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowWorldBackGround : NGUI_windowBase, ActionListener
{
	public const string GLASS_STYLE = "build_glass";
	private float 	dx;
	private float 	dy;
	/// <summary>
	/// Bases from the latest server reply; checkIsSame removes entries that already have a view, so
	/// after clearBuilding it holds only the ones renderBuilding must still create.
	/// </summary>
	private List<Bases> buildVOList;
	/// <summary>
	/// Page indices last laid out; refresh compares them with freshly computed pages to decide when
	/// tiles must move.
	/// </summary>
	private	int	px = -1;
	private	int py = -1;

	private List<GameObject> mapfillArray = new List<GameObject>(); 
	private List<GameObject> buildingArray = new List<GameObject>(); 
	/// <summary>
	/// Maps the names "11" to "33" (row digit, then column digit) to tile objects; PollingFunction
	/// reassigns the values so each name refers to whichever tile now fills that grid slot.
	/// </summary>
	private Hashtable changeLocationObjects = new Hashtable();
	
	
	private GameObject tempObject1;
	private GameObject tempObject2;
	private GameObject tempObject3;
	
	/// <summary>
	/// Scratch values for PollingFunction; nothing in them is needed between calls.
	/// </summary>
	private float tx  = 0;
	private float tx1 = 0;
	private float tx2 = 0;
	private float tx3 = 0;
	private float ty1 = 0;
	private float ty2 = 0;
	private float ty3 = 0;
	private float tz1 = 0;
	
	/// <summary>
	/// Tile coordinates of the view center, recomputed by refresh while the page is unchanged;
	/// requestData builds its rectangle from them.
	/// </summary>
	public int centerX;
	public int centerY;
	private int resourceID = 0;
	private long manorbasesID = 0;
	private int signX = 0;
	private int signY = 0;
	
	private float scalex=SceneManager.instance.scale_x;
	private float scaley=SceneManager.instance.scale_y;
	
	private bool isScroller = false;
	public GameObject orderGameObject;
	private int oldTime;
	private int curTime;
	/// <summary>
	/// Bumped by update so that a renderBuilding run started for an older reply notices and stops.
	/// </summary>
	private int renderGeneration = 0;

	/*返回中心位置的X坐标*/
	
	public int GetCenterX(){
		return  centerX ; 
	}
	
	/*返回中心位置的Y坐标*/
	
	public int GetCenterY(){
		return  centerY ; 
	}
	public void setCenterX(int x){
		centerX = x ; 
	}
	public void setCenterY(int y){
		centerY = y ; 
	}
	
	/// <summary>
	/// Positions the view on the player's manor: OnDragMove applies the offset to dx and dy,
	/// InitRefresh lays out the tiles for that page, and LocateSelfPosition then repeats the
	/// placement with its own offset.
	/// </summary>
	protected override void begin()
	{
		 base.begin();
		float playerX = Player.self.getManorBases().getX();
		float playerY = Player.self.getManorBases().getY();
		oldTime = TimeKit.getSecondTime();
		curTime = oldTime;
		
		centerX = Player.self.getManorBases().getX();
		centerY = Player.self.getManorBases().getY();

		
		OnDragMove(new Vector2(), new Vector2(-playerX * ConstantMap.MAP_RECT_WIDTH , -playerY * ConstantMap.MAP_RECT_HEIGHT));
		
		InitRefresh();
		
		LocateSelfPosition();
	}
	/// <summary>
	/// 自身坐标定位.
	/// </summary>
	public void LocateSelfPosition(){
		
		// Zeroing dx and dy makes the following OnDragMove delta an absolute offset rather than
		// one added to the current scroll; px and py at -9 make InitRefresh see a page change
		// unless the new page also computes to -9.
		px = -9;
		py = -9;
		dx = 0 ;
		dy = 0 ;
		float playerX = Player.self.getManorBases().getX();
		float playerY = Player.self.getManorBases().getY();

		// The x term reduces to the player's x and the y term to the player's y plus one; a manor
		// at (10, 20) gives a delta of (-10 * MAP_RECT_WIDTH, -21 * MAP_RECT_HEIGHT) before
		// scaling.
		OnDragMove(new Vector2(), new Vector2(-(playerX + 2 - 2)  * ConstantMap.MAP_RECT_WIDTH , -(playerY + 4 - 3) * ConstantMap.MAP_RECT_HEIGHT));

		InitRefresh();

	}
	/// <summary>
	/// 寻找建筑物坐标.
	/// </summary>
	public void SearchOtherPosition(int xCoordinate,int yCoordinate){
		
		// Same reset as LocateSelfPosition; the delta then subtracts 2 from x and 3 from y, so
		// (10, 20) gives (-8 * MAP_RECT_WIDTH, -17 * MAP_RECT_HEIGHT) before scaling.
		px = -9;
		py = -9;
		dx = 0 ;
		dy = 0 ;
		
		OnDragMove(new Vector2(), new Vector2(-(xCoordinate - 2 )  * ConstantMap.MAP_RECT_WIDTH , -(yCoordinate - 3) * ConstantMap.MAP_RECT_HEIGHT));

		InitRefresh();
		
	}
	
	public override void init () {
		base.init ();
		
		// Re-read so that drag and page math use the scene's scale at init time, not the values
		// captured when the fields were initialized.
		scalex = SceneManager.instance.scale_x;
		scaley = SceneManager.instance.scale_y;
		
		// For i from 1 to 9 the tile gets row (i - 1) / 3 + 1 and column (i - 1) % 3 + 1, so i = 5
		// becomes "22" at (0, 0) and i = 1 becomes "11" at (-MAP_GLASS_WIDTH, -MAP_GLASS_HEIGHT);
		// Hashtable.Add throws on a repeated key, so each name may be created once.
		for (int i = 1 ; i <= ConstantMap.MAP_NUM ; i++) {
			GameObject tempMapGlass=ResourceManager.instance.creatGameObject("scenes/SceneWorld/WorldGlass");
			
			if (i >= 1 && i <= 3) {
				tempMapGlass.name = "1" + i;
			} else if (i >= 4 && i <= 6) {
				tempMapGlass.name = "2" + (i-3);
			} else if (i >= 7 && i <= 9) {				
				tempMapGlass.name = "3" + (i-6);
			}
			tempMapGlass.transform.parent = backGround.transform;
			tempMapGlass.transform.localScale = new Vector3(1, 1, 1);
			float x = ((i - 1) % 3 - 1) * ConstantMap.MAP_GLASS_WIDTH;
			float y = ((i - 1) / 3 - 1) * ConstantMap.MAP_GLASS_HEIGHT;
			tempMapGlass.transform.localPosition = new Vector3(x , y,0);
            changeLocationObjects.Add(tempMapGlass.name,tempMapGlass);
			mapfillArray.Add(tempMapGlass);
		}
	    // The scene listener delivers drags through change; the ArmyTaskManager registration is
	    // removed in OnDestroy.
	    SceneManager.instance.getScene().addListener(this);
		ArmyTaskManager.instance.addListener(this);
		WindowUI ui = WindowManager.openWindow("WindowUI") as WindowUI;
		ui.init();
	}
	
	public override void change (object source, int type)
	{
		// Event type 3018 carries a drag delta as a Vector2 in source; other types are ignored.
		if (type == 3018) {
			Vector2 ext = (Vector2)source;
			OnDrag(ext);
			
		}
	}
	
	/// <summary>
	/// Runs after each server reply. Bumping renderGeneration first stops any render still in
	/// progress, and clearBuilding must precede renderBuilding so that views which still match are
	/// kept and their entries are dropped from buildVOList instead of being created twice.
	/// </summary>
	public override void update ()
	{
		base.update();
		renderGeneration++;
		clearBuilding();
		StartCoroutine(renderBuilding());
	}
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
	}
	
	protected override void OnDisable ()
	{
		base.OnDisable ();
	}
	
	private void OnDragBegin(Vector2 fingerPos, Vector2 startPos)
    {
    }

    //当拖动时执行
    public void OnDragMove(Vector2 fingerPos, Vector2 delta)
    {
		// Deltas are multiplied by the scene scale, so dx and dy are in scaled units; rePostion
		// clamps them before backGround moves.
		dx += delta.x*scalex;
		dy += delta.y*scaley;
		rePostion();
		setBackPostion(dx,dy);
    }
	
	public void OnDrag(Vector2 delta) {
		OnDragMove(Vector2.zero, delta);
	}
	
	void Update()
	{
		// Keeps tiles and center in step with dx and dy before the drag-settle logic below decides
		// whether to ask the server for buildings.
		refresh();
		
		if(!Input.GetMouseButton(0))
		{
			// Both click flags are reset to true whenever the left button is up.
			BasesView.effectiveClick = true;
			MapGlass.iseffectiveClick = true;
		}
		
		//  防止连续拖动
		if(Input.touchCount >= 1 || !BasesView.effectiveClick || !MapGlass.iseffectiveClick)
		{
			// While any touch is down or either flag is false, the frame counts as scrolling and
			// oldTime is pushed forward, so no request goes out mid-drag.
			isScroller = true;
			curTime = TimeKit.getSecondTime();
			oldTime = curTime;
		}
		else
		{
			// After scrolling ends, a request fires once the second counter has moved on by one;
			// since TimeKit gives whole seconds, the real pause can be well under a second.
			// Clearing isScroller limits this to one request per drag.
			curTime = TimeKit.getSecondTime();
			if(((curTime-oldTime)>=1)&&isScroller)
			{
				requestData();
				oldTime = curTime;
				isScroller = false;
			}
		}
		
		if(Time.frameCount%50 ==0)
		{
			// Forces a full garbage collection every 50th frame.
			System.GC.Collect();
		}
	}
	
	private void setBackPostion(float x,float y){
		float z=backGround.transform.localPosition.z;
		backGround.transform.localPosition= new Vector3(x,y,z);
	}
	
	/// <summary>
	/// 初始化刷新
	/// </summary>
	private void InitRefresh()
	{		
		// Page index is the ceiling of dx over one scaled stage width; rePostion keeps dx at 0 or
		// below, so pages are 0 or negative, e.g. dx of -1.5 stage widths gives ceil(-1.5) = -1.
		int newpx = (int)Mathf.Ceil(dx/(float)ConstantStage.STAGE_STANDARD_WIDTH/(float)scalex);
		int newpy = (int)Mathf.Ceil(dy/(float)ConstantStage.STAGE_STANDARD_HEIGHT/(float)scaley);
		
		if(newpx != px || newpy != py) {
			
			px = newpx;
			py = newpy;
			
			foreach(DictionaryEntry de in changeLocationObjects) {		//根据center坐标重新放置地表位置
				GameObject temp = (GameObject)de.Value;
				
				float newWidth = newpx * ConstantMap.MAP_GLASS_WIDTH;
            	float newHeight = 0;
				
				// Key digits minus 2 give the slot offset from -1 to 1, so "31" has height offset
				// 1 and width offset -1.
				int deTypeAllHeight = int.Parse(de.Key.ToString().Substring(0,1)) - 2;
				int deTypeAllWidth = int.Parse(de.Key.ToString().Substring(1,1)) - 2;
				
				// x is the column offset times MAP_GLASS_WIDTH minus the page's width, and y is
				// the row offset times MAP_GLASS_HEIGHT minus (page - 1) stage heights; "23" on
				// page (-2, 0) lands at (3 * MAP_GLASS_WIDTH, STAGE_STANDARD_HEIGHT).
				newWidth = deTypeAllWidth * ConstantMap.MAP_GLASS_WIDTH - newWidth;
            	newHeight = deTypeAllHeight * ConstantMap.MAP_GLASS_HEIGHT - (newpy - 1) * ConstantStage.STAGE_STANDARD_HEIGHT;
		
				float z = -6;
				temp.transform.localPosition = new Vector3(newWidth, newHeight,z);	
			}
			
			// Tiles re-derive their cell coordinates and sprites from the new layout, then
			// buildings for the new area are requested half a second later.
			RecordCoordinate();
			
			StartCoroutine(WaitRequestData(0.5f));
		}
	}
	
	private IEnumerator WaitRequestData(float wtime) {
		
		yield return new WaitForSeconds(wtime);
		requestData();
	}
	
	private void refresh()
	{
		int newpx = (int)Mathf.Ceil(dx/(float)ConstantStage.STAGE_STANDARD_WIDTH/(float)scalex);
		int newpy = (int)Mathf.Ceil(dy/(float)ConstantStage.STAGE_STANDARD_HEIGHT/(float)scaley);
		
		if(newpx == px)
		{
			// Five tiles per page plus the fraction into the page; tdx = -1.4 gives newpx = -1 and
			// centerX = 5 + round(0.4 * 5) = 7.
			float tdx = dx / (float)ConstantStage.STAGE_STANDARD_WIDTH/(float)scalex;
			centerX = Mathf.Abs(newpx) * 5 +
						Mathf.RoundToInt(Mathf.Abs(tdx - newpx) * 5f);			
		}
		
		if(newpy == py)
		{
			float tdy = dy / (float)ConstantStage.STAGE_STANDARD_HEIGHT/(float)scaley;
			// Eight tiles per page minus one, clamped at 0; tdy = -0.5 gives newpy = 0 and centerY
			// = round(0.5 * 8) - 1 = 3.
			int virticalMid = Mathf.Abs(newpy) * 8 +
				Mathf.RoundToInt(Mathf.Abs(tdy - newpy) * 8f) - 1;
			if(virticalMid < 0)
			{
				virticalMid = 0;
			}
			centerY = virticalMid; 
		}
		// A jump of several pages is handled one page at a time, each PollingFunction call moving
		// one edge and stepping px or py by one; horizontal steps pass the new py and vertical
		// steps the new px.
		if(newpx != px || newpy != py) {
			if(newpx < px) {
				for(int i=0; i<Mathf.Abs(px - newpx); i++) {
					PollingFunction(-1,0,21,px - 1,newpy);
					px = px - 1;
				}
			}else if(newpx > px) {
				for(int i=0; i<Mathf.Abs(newpx - px); i++) {
					PollingFunction(1,0,23,px + 1,newpy);
					px = px + 1;
				}
			}
			
			if(newpy < py) {
				for(int i=0; i<Mathf.Abs(py - newpy); i++) {
					PollingFunction(0,-1,12,newpx,py - 1);
					py = py - 1;
				}
			}else if(newpy > py) {
				for(int i=0; i<Mathf.Abs(newpy - py); i++) {
					PollingFunction(0,1,32,newpx,py + 1);
					py = py + 1;
				}
			}
		}
	}
	/// <summary>
	/// 请求数据.
	/// 拖动后调用
	/// </summary>
	public void requestData()
	{
		int left = -1 - px < 0 ? 0 : -1 - px;
		int top = -1 - py < 0 ? 0 : -1 - py;
		

		// The rectangle starts 3 columns left of and 4 rows above the center, clamped at 0; a
		// center of (7, 2) gives left 4 and top 0.
		left = GetCenterX() - 3;  
		top = GetCenterY() - 4;
		
		if(left < 0)
		{
			left = 0;
		}
		if(top < 0)
		{
			top = 0;
		}
		
		int width = ConstantMap.MAP_RECT_LINE_NUM * 1;
		int height = ConstantMap.MAP_RECT_ROW_NUM * 1;
		
		ByteBuffer data = new ByteBuffer();
	
		// Payload is the byte 1, left and top as shorts, then width and height as single bytes, so
		// those counts must fit in a byte; the reply returns to action under "requestWorldBases".
		data.writeByte(1);
		data.writeShort(left);
		data.writeShort(top);
		data.writeByte(width);
		data.writeByte(height);
	
		ActionEvent actionEvent = new ActionEvent(this,"requestWorldBases");
		
		DataAccessHandler.instance.access(TcpManager.connect,1002,data,actionEvent);
	}
	/// <summary>
	/// 清理建筑.
	/// </summary>

	public void clearBuilding(){
		// Destroys views whose Bases are gone or have moved; i-- after RemoveAt keeps the loop
		// from skipping the element that shifted into slot i.
		for (int i=0;i<buildingArray.Count;i++) {
			if(!checkIsSame(buildingArray[i])){
				Destroy(buildingArray[i]);
				buildingArray.RemoveAt(i);
				i--;
			}
		}
	}
	public bool checkIsSame(GameObject obj){
		// Looks for an entry of the same kind and id as the view's model. Same coordinates keeps
		// the view and removes the entry so it is not rendered again; a moved entry or no match
		// returns false, and a moved entry stays to be rendered at its new place. Models that are
		// neither ManorBases nor ResourceBases return false, and manorbasesID, resourceID, signX
		// and signY serve only as scratch here.
		if (obj.GetComponent<BasesView>().mode is ManorBases) {
			manorbasesID = (obj.GetComponent<BasesView>().mode as ManorBases).getId();
			signX = (obj.GetComponent<BasesView>().mode as ManorBases).getX();
			signY = (obj.GetComponent<BasesView>().mode as ManorBases).getY();
			for (int j=0;j<buildVOList.Count;j++) {
				if (buildVOList[j] is ManorBases) {
					if (manorbasesID == (buildVOList[j] as ManorBases).getId()) {
						if (signX != (buildVOList[j] as ManorBases).getX() || signY != (buildVOList[j] as ManorBases).getY()) {
							return false;
						} else {	
							buildVOList.RemoveAt(j);
							return true;
						}
					}
				}
			}
			return false;
		} else if (obj.GetComponent<BasesView>().mode is ResourceBases) {
			resourceID = (obj.GetComponent<BasesView>().mode as ResourceBases).getId();
			signX = (obj.GetComponent<BasesView>().mode as ResourceBases).getX();
			signY = (obj.GetComponent<BasesView>().mode as ResourceBases).getY();
			for (int j=0;j<buildVOList.Count;j++) {
				if (buildVOList[j] is ResourceBases) {
					if (resourceID == (buildVOList[j] as ResourceBases).getId()) {
						if (signX != (buildVOList[j] as ResourceBases).getX() || signY != (buildVOList[j] as ResourceBases).getY()) {
							return false;
						} else {
							buildVOList.RemoveAt(j);
							return true;
						}
					}
				}
			}
			return false;
		}
		
		return false;
	}
	/// <summary>
	/// 渲染建筑物
	/// </summary>
	public IEnumerator renderBuilding()
	{
		// If update runs again during a pause, this run stops and leaves both creating the views
		// and closing the loading screen to the newer run.
		int generation = renderGeneration;
		for (int i=0;i<buildVOList.Count;i++) {
			GameObject obj = ResourceManager.instance.creatGameObject("scenes/SceneWorld/BasesView");
			obj.transform.parent = backGround.transform;
			obj.GetComponent<BasesView>().mode = buildVOList[i];
			obj.GetComponent<BasesView>().update();
			buildingArray.Add(obj);
			// Views whose model sid is 40 are still created and tracked but hidden.
			if(obj.GetComponent<BasesView>().mode.getSid()==40)
			{
				obj.SetActive(false);
			}
			// Yields between views, so creation is spread over frames rather than done in one long
			// frame.
			yield return new WaitForSeconds(0.0001f);
			if (generation != renderGeneration) {
				yield break;
			}
		}
		// Closes the loading screen opened in action; with an empty list it closes at once.
		WindowLoadingManager.CloseLoading();
	}
	
	private IEnumerator CloseLoading(float wtime){
		yield return new WaitForSeconds(wtime);
	}
	/// <summary>
	/// 显示测试坐标用.
	/// OrderingCoordinates
	/// </summary>
	/// <returns>The coordinates.</returns>
	/// <param name="waittime">Waittime.</param>
	private IEnumerator OrderingCoordinates(float waittime){
		 yield return new WaitForSeconds(waittime);
		float xC = 0.0f;
		float yC = 0.0f;
		for(int i = 0;i <= 500;i++){
			xC = (i + 2) * ConstantMap.MAP_RECT_WIDTH - ConstantStage.STAGE_STANDARD_WIDTH/2f;
			for(int j = 0;j <= 500;j++){
				yC = (i + 4) * ConstantMap.MAP_RECT_HEIGHT - ConstantStage.STAGE_STANDARD_HEIGHT/2f;
				GameObject temoGameObject = (GameObject)Instantiate(orderGameObject);
				temoGameObject.name = (xC + yC).ToString();
				temoGameObject.transform.parent = this.transform;
				temoGameObject.transform.localPosition = new Vector3(xC + ConstantMap.MAP_RECT_WIDTH/2,yC + ConstantMap.MAP_RECT_HEIGHT/2,-10);
			}
		}
	}
	
	public void action(ActionEvent actionEvent) {
		string actionID = (string)actionEvent.action;
		
		// The reply starts with an unsigned-short count, and each entry is a sid, which picks the
		// factory type, followed by data that bytesShowRead consumes. Entries of type 7 are
		// skipped, and update then refreshes the views. A failed request is passed to
		// NetErrorManager instead.
		if(actionID == "requestWorldBases") {
			if(actionEvent.isOK()) {
				WindowLoadingManager.ImmediatelyOpenLoading();
				buildVOList = new List<Bases>();
				ByteBuffer data = actionEvent.parameter as ByteBuffer;
				int length = data.readUnsignedShort();
				for(int i = 0; i < length; i++) {
					int sid = data.readUnsignedShort();
					Bases tempWorldBuildVO = Bases.factory.newSample(sid) as Bases;
					tempWorldBuildVO.bytesShowRead(data);
					if(tempWorldBuildVO.getType() != 7)
					{
						buildVOList.Add(tempWorldBuildVO);
					}
				}
				update();
			}else {
					DataAccessException exception = actionEvent.parameter as DataAccessException;
		          	NetErrorManager.Instance.NetErrorPrograss(exception);
	            }
	        }
	    }
	   
	
	/// <summary>
	///循环拼接地图片  
	/// </summary>
	/// <param name="xCoordinate">X直线坐标.</param>
	/// <param name="yCoordinate">Y直线坐标.</param>
	/// <param name="replaceFlags">Replace flags.</param>
	/// <param name="px">px.</param>
	/// <param name="py">py.</param>
	public void PollingFunction(int xCoordinate, int yCoordinate,int replaceFlags,int px,int py) {
		string firstString1 = string.Empty;
		string firstString2 = string.Empty;
		string firstString3 = string.Empty;
		
		string secondString1 = string.Empty;
		string secondString2 = string.Empty;
		string secondString3 = string.Empty;
		
		string thirdString1 = string.Empty;
		string thirdString2 = string.Empty;
		string thirdString3 = string.Empty;
		if(replaceFlags == 21) {
			firstString1 = "11";
			firstString2 = "21";
			firstString3 = "31";
			
			secondString1 = "12";
			secondString2 = "22";
			secondString3 = "32";
			
			thirdString1 = "13";
			thirdString2 = "23";
			thirdString3 = "33";
		} else if (replaceFlags == 23) {
			firstString1 = "13";
			firstString2 = "23";
			firstString3 = "33";
			
			secondString1 = "12";
			secondString2 = "22";
			secondString3 = "32";
			
			thirdString1 = "11";
			thirdString2 = "21";
			thirdString3 = "31";
		} else if (replaceFlags == 12) {
			firstString1 = "11";
			firstString2 = "12";
			firstString3 = "13";
			
			secondString1 = "21";
			secondString2 = "22";
			secondString3 = "23";
			
			thirdString1 = "31";
			thirdString2 = "32";
			thirdString3 = "33";
		} else if (replaceFlags == 32) {
			firstString1 = "31";
			firstString2 = "32";
			firstString3 = "33";
			
			secondString1 = "21";
			secondString2 = "22";
			secondString3 = "23";
			
			thirdString1 = "11";
			thirdString2 = "12";
			thirdString3 = "13";
		}
		tempObject1 = (GameObject)changeLocationObjects[firstString1];
		tempObject2 = (GameObject)changeLocationObjects[firstString2];
		tempObject3 = (GameObject)changeLocationObjects[firstString3];
		changeLocationObjects[firstString1] = changeLocationObjects[secondString1];
		changeLocationObjects[firstString2] = changeLocationObjects[secondString2];
		changeLocationObjects[firstString3] = changeLocationObjects[secondString3];	//前一个地表
		changeLocationObjects[secondString1] = changeLocationObjects[thirdString1];
		changeLocationObjects[secondString2] = changeLocationObjects[thirdString2];
		changeLocationObjects[secondString3] = changeLocationObjects[thirdString3];	//中间地表处理
		changeLocationObjects[thirdString1] = tempObject1;		
		changeLocationObjects[thirdString2] = tempObject2;
		changeLocationObjects[thirdString3] = tempObject3;
		
		tx = px * ConstantMap.MAP_GLASS_WIDTH;
		// All three moved tiles take their z from the first one.
		tz1 = tempObject1.transform.localPosition.z;
		
		tx1 = tempObject1.transform.localPosition.x;
		tx2 = tempObject2.transform.localPosition.x;
		tx3 = tempObject3.transform.localPosition.x;
		
		ty1 = tempObject1.transform.localPosition.y;
		ty2 = tempObject2.transform.localPosition.y;
		ty3 = tempObject3.transform.localPosition.y;

		if(xCoordinate == -1 && yCoordinate == 0) {	
			
			// tx1 + 2 * MAP_GLASS_WIDTH equals (1 - px) * MAP_GLASS_WIDTH, the x InitRefresh gives
			// column 3 on page px; each tile keeps its y.
			tx1 = xCoordinate * ConstantMap.MAP_GLASS_WIDTH - tx;
			
			tempObject1.transform.localPosition = new Vector3(tx1 + 2 * ConstantMap.MAP_GLASS_WIDTH,ty1,tz1);
			tempObject2.transform.localPosition = new Vector3(tx1 + 2 * ConstantMap.MAP_GLASS_WIDTH,ty2,tz1);
			tempObject3.transform.localPosition = new Vector3(tx1 + 2 * ConstantMap.MAP_GLASS_WIDTH,ty3,tz1);
			
		}else if(xCoordinate == 1 && yCoordinate == 0) {
			
			// Mirror case: (-1 - px) * MAP_GLASS_WIDTH, column 1's x in InitRefresh.
			tx1 = xCoordinate * ConstantMap.MAP_GLASS_WIDTH - tx;
			
			tempObject1.transform.localPosition = new Vector3(tx1 - 2 * ConstantMap.MAP_GLASS_WIDTH,ty1,tz1);
			tempObject2.transform.localPosition = new Vector3(tx1 - 2 * ConstantMap.MAP_GLASS_WIDTH,ty2,tz1);
			tempObject3.transform.localPosition = new Vector3(tx1 - 2 * ConstantMap.MAP_GLASS_WIDTH,ty3,tz1);
			
		}else if(xCoordinate == 0 && yCoordinate == -1) {
			
			// Gives MAP_GLASS_HEIGHT - (py - 1) * STAGE_STANDARD_HEIGHT, the y InitRefresh gives
			// row 3 on page py; each tile keeps its x.
			ty1 = yCoordinate * ConstantMap.MAP_GLASS_HEIGHT - (py - 1) * ConstantStage.STAGE_STANDARD_HEIGHT;
			
			tempObject1.transform.localPosition = new Vector3(tx1,ty1 + 2 * ConstantMap.MAP_GLASS_HEIGHT,tz1);
			tempObject2.transform.localPosition = new Vector3(tx2,ty1 + 2 * ConstantMap.MAP_GLASS_HEIGHT,tz1);
			tempObject3.transform.localPosition = new Vector3(tx3,ty1 + 2 * ConstantMap.MAP_GLASS_HEIGHT,tz1);

		}else if(xCoordinate == 0 && yCoordinate == 1 ) {
			
			// Mirror case: -MAP_GLASS_HEIGHT - (py - 1) * STAGE_STANDARD_HEIGHT, row 1's y in
			// InitRefresh.
			ty1 = yCoordinate * ConstantMap.MAP_GLASS_HEIGHT - (py -1) * ConstantStage.STAGE_STANDARD_HEIGHT;

			tempObject1.transform.localPosition = new Vector3(tx1,ty1 - 2 * ConstantMap.MAP_GLASS_HEIGHT,tz1);
			tempObject2.transform.localPosition = new Vector3(tx2,ty1 - 2 * ConstantMap.MAP_GLASS_HEIGHT,tz1);
			tempObject3.transform.localPosition = new Vector3(tx3,ty1 - 2 * ConstantMap.MAP_GLASS_HEIGHT,tz1);
		}
		RecordCoordinate();
	}
	
	///  <summary>
	///  记录坐标.
	///  </summary>
	private void RecordCoordinate(){
		
		// Has each tile's WorldGlassRandom recompute its cells' world coordinates and sprites from
		// the tile's current position.
		foreach(string key in changeLocationObjects.Keys) {
			GameObject tempObject1 = (GameObject)changeLocationObjects[key];
			tempObject1.GetComponent<WorldGlassRandom>().RecordXY();	
		}
	}
	
	private void InitReposition(ref float ddx, ref float ddy)
    {

        float minX = 0.0f;
        float minY = 0.0f;
        float maxX = -ConstantMap.MAP_WORLD_LINE_NUM * ConstantMap.MAP_RECT_WIDTH * scalex + ConstantStage.STAGE_STANDARD_WIDTH;
        float maxY = -ConstantMap.MAP_WORLD_ROW_NUM * ConstantMap.MAP_RECT_HEIGHT * scaley + ConstantStage.STAGE_STANDARD_HEIGHT;

        ddx = ddx > minX ? ddx : minX;
        ddx = ddx < maxX ? ddx : maxX;
        ddy = ddy > minY ? ddy : minY;
        ddy = ddy < maxY ? ddy : maxY;

    }
	
	private void OutXYCoordinate(float ax,float bx) {
		InitReposition(ref ax,ref bx);
		
		float x = ax/scalex;
		float y = bx/scaley;
	}
	
	/// <summary>
	/// 更改Table列，重新定位
	/// </summary>
	public void rePostion() {
		// Clamps dx and dy between 0 and minus the scaled world size plus one scaled stage; with
		// scalex 1, dx stays within [-(MAP_WORLD_LINE_NUM * MAP_RECT_WIDTH +
		// STAGE_STANDARD_WIDTH), 0].
		float virtualMinX = 0f;
		float virtualMinY = 0f;
		float virtualMaxX = -ConstantMap.MAP_WORLD_LINE_NUM * ConstantMap.MAP_RECT_WIDTH * scalex - ConstantStage.STAGE_STANDARD_WIDTH * scalex;
		float virtualMaxY = -ConstantMap.MAP_WORLD_ROW_NUM * ConstantMap.MAP_RECT_HEIGHT * scaley - ConstantStage.STAGE_STANDARD_HEIGHT * scaley;
		dx = dx > virtualMinX ? virtualMinX : dx;
		dx = dx < virtualMaxX ? virtualMaxX : dx;
		dy = dy > virtualMinY ? virtualMinY : dy;
		dy = dy < virtualMaxY ? virtualMaxY : dy;
	}
	
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		ArmyTaskManager.instance.removeListener(this);
	}
}

/// <summary>
/// Holds a position, name, image path and leader; the parameterless form gives the name "home", an
/// empty path and no leader.
/// </summary>
public class WorldBuildVO {
	 public int tx;
	 public int ty;
	 public string name;
	 public string imgPath;
	 public Object leader;
	 
	public WorldBuildVO(int tx , int ty ,string name , string imgPath ,Object leader) {
		this.tx = tx;
		this.ty = ty;
		this.name = name;
		this.imgPath = imgPath;
		this.leader = leader;
	}
	
	public WorldBuildVO() {
		this.tx = 0;
		this.ty = 0;
		this.name = "home";
		this.imgPath = string.Empty;
		this.leader = null;
	}
}
