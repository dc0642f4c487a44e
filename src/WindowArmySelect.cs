/*
 * Window for choosing a soldier type and a count for one button slot of an army. init sorts the
 * soldiers, adds a row for each type that still has soldiers outside this army, preselects the
 * first row and sets the count to its maximum. Row clicks arrive through change as type 108. The
 * plus and minus buttons, holding either one, and the slider all move needNum between 1 and
 * maxNum. The OK button writes the choice to the army with setSoldierNormal and closes the window.
 */
using UnityEngine;

public class WindowArmySelect : NGUI_windowBase {
		public UIEventListener ok;
		public UIEventListener cancle;
		public UIEventListener addButton;
		public UIEventListener reduceButton;
		public UISlider slider;
		public UILabel numLabel;
		public GameObject content;

		//任务所有者
		private Army _army;
		//当前选中的士兵
		private Soldier currentSoldier;
		//当前选中的图标
		private GameObject currentItem;
		//最大士兵数量
		private int maxNum;
		//需要的士兵数量
		private int needNum;
		/**
	 * 窗口参数
	 */
		//窗口按钮的序号
		private int buttonIndex;
		//武将可带士兵数量
		private int commanderValue;

		/// <summary>
		/// Hold-to-repeat state for the plus and minus buttons, set by onPress and read each frame
		/// in Update.
		/// </summary>
		private long pressDownTime;
		private bool isPressDown;
		private GameObject nowPressGameObject;

		public void init (Army _army, int buttonIndex, Soldier[] soldiers,int commanderValue)
		{
				this._army = _army;
				this.buttonIndex = buttonIndex;
				this.commanderValue = commanderValue;
				
		
		
				ok.onClick = okEvent;
				cancle.onClick = cancelEvent;
				addButton.onClick = addEvent;
				reduceButton.onClick = reduceEvent;
				addButton.onPress = onPress;
		reduceButton.onPress = onPress;
		
				SceneManager.instance.getScene ().addListener (this);
		
		
		
		
				// The list is sorted before rows are built, so the preselected row is the first
				// soldier in sorted order.
				SetKit.sort (soldiers, new SoldierFighterCountComparator ());
		
				numLabel.text = "0";
		
				int j=0;
		
				TransformKit.destroyImmediateChilds (content.transform);
		
				for (var i=0; i<soldiers.Length; i++) {
						if (soldiers [i] != null && soldiers [i].getNums () > 0) {
								// The count excludes soldiers already in this army. Types with
								// none left get no row, and j counts only rows actually added, so
								// the first added row always gets index 0.
								int soliderNumber = soldiers [i].getNumsExceptArmy (_army);
					if(soliderNumber>0){
					addItem (soldiers [i], j, soliderNumber);
					j++;
					}
						}
				}
				content.GetComponent<UIGrid> ().repositionNow = true;
		
		}
		
		public void addItem (Soldier soldier, int index, int num)
		{
		
				var go = ResourceManager.instance.creatGameObject ("scenes/windows/army/WindowArmySelectItem");
				go.transform.parent = content.transform;
				go.transform.localPosition = new Vector3 (0, 0, -50);
				go.transform.localScale = Vector3.one;
				// The six-digit padded index makes name order follow list order.
				go.name = index.ToString ("D6");
		
		
				// 将序号为0的那一项设为选中状态
				var item = go.GetComponent<WindowArmySelectItem> ();
				item.icon.spriteName = soldier.getHeadStyle ();
				item.name.text = ColorKit.setLabelColor (soldier.getName (), soldier.getQuality () - 1);
				item.num.text = num.ToString ();
		
				//点击获取士兵
				go.GetComponent<NGUI_buttonBase> ().data = soldier;
				if (index == 0) {
						currentSoldier = soldier;
						currentItem = go;
			
						//当前选择无兵时，最大兵量改为0
						maxNum=Mathf.Min (commanderValue,num);
						if(maxNum==0){
						needNum=0;
						numLabel.text = "0";
						}else{
						needNum=maxNum;
						numLabel.text=maxNum.ToString();
						}


						slider.sliderValue=1;
						item.selectedSprite.gameObject.SetActive (true);
				} else {
						item.selectedSprite.gameObject.SetActive (false);
				}
		}
		
		public override void change (object source, int type)
		{
				if (type == 108) {
						NGUI_buttonBase button = (NGUI_buttonBase)source;
						if (currentItem != button.gameObject) {
								currentSoldier = button.data as Soldier;
								currentItem.GetComponent<WindowArmySelectItem> ().selectedSprite.gameObject.SetActive (false);
								currentItem = button.gameObject;
								currentItem.GetComponent<WindowArmySelectItem> ().selectedSprite.gameObject.SetActive (true);
								// The available count is read back from the row's label text.
								int num = int.Parse( currentItem.GetComponent<WindowArmySelectItem> ().num.text);
								maxNum=Mathf.Min (commanderValue,num);
								if(maxNum==0){
									needNum=0;
									numLabel.text = "0";
								}else{
									needNum=maxNum;
									numLabel.text=maxNum.ToString();
								}
								slider.sliderValue = 1;
						}
				}
		
		}
	
		private void Update ()
		{
				// While a button is held for more than 100 ms, a step fires on frames where the
				// elapsed milliseconds are even, so the repeat rate depends on frame timing.
				if (isPressDown && TimeKit.getMillisTime () - pressDownTime > 100 && (TimeKit.getMillisTime () - pressDownTime) % 2 == 0) {
						if (nowPressGameObject == addButton.gameObject) {
								addEvent (nowPressGameObject);
						} else if (nowPressGameObject == reduceButton.gameObject) {
								reduceEvent (nowPressGameObject);
						}
				}
		}
	
		private void OnSliderValueChange (float v)
		{
				if(maxNum==0){return;}
				// Maps slider 0..1 onto counts 1..maxNum. With maxNum 10 and v 0.25, round(9 ×
				// 0.25) + 1 = 3. When maxNum is 0, needNum is left at 0.
				needNum = Mathf.RoundToInt ((maxNum-1) * v)+1;
				numLabel.text =needNum.ToString();
		}
	/**
     * "+"按钮事件处理
     */
		private void addEvent (GameObject g)
		{
				// The slider is set back to match the new count, the reverse of
				// OnSliderValueChange: maxNum 5 with needNum 3 gives 0.5. With maxNum 1 the slider
				// is set to 0.
				needNum = Mathf.Min (maxNum, needNum + 1);
				if(maxNum==1){
					slider.sliderValue = 0;
				}else
				{
					slider.sliderValue = (needNum-1) * 1f / (maxNum -1);
				}
	       
		}
	/**
     * "-"按钮事件处理
     */
		private void reduceEvent (GameObject g)
		{
				// The count never drops below 1.
				needNum = Mathf.Max (1, needNum - 1);
				if(maxNum==1){
					slider.sliderValue = 0;
				}else
				{
					slider.sliderValue = (needNum-1) * 1f / (maxNum -1);
				}
		}
	/**
     * "确定"按钮事件出了
     */
		private void okEvent (GameObject g)
		{
				// With no row selected, OK just closes the window.
				if (currentSoldier != null)
						_army.setSoldierNormal (buttonIndex, currentSoldier.getSid (), needNum);
				WindowManager.closeWindow (this.name, true);
		}
	/**
     * "取消"按钮事件处理
     */
		private void cancelEvent (GameObject g)
		{
				WindowManager.closeWindow (this.name, true);
		}
	
		/// <summary>
		/// A press records its start time and target; a release stops the repetition in Update.
		/// </summary>
		public void onPress (GameObject obj, bool isPress)
		{
				if (isPress) {
						pressDownTime = TimeKit.getMillisTime ();
						isPressDown = isPress;
						nowPressGameObject = obj;
				} else {
						isPressDown = isPress;
				}
		}
}
