/*
 * Drives the army task window. On Awake it subscribes to the window, a one-second timer and
 * ArmyTaskManager, then requests the task list, and OnDestroy undoes all three registrations. When
 * the manager reports type 2, the grid is rebuilt with one item per occupied queue slot, and each
 * timer tick refreshes the items and the used/max counter. Item buttons arrive through change as
 * numeric codes. The clicked army is kept in _currentArmy so the alert callbacks act on it after
 * the player answers.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelArmyTask : MonoBehaviour, IView,ChangeListener, TimerListener {
	public UIDraggablePanel content;
	public UIGrid grid;
	public WindowBase window;
	private TimerEvent _timerEvent;
	List<WindowArmyTaskItem> grids;
	
	/// <summary>
	/// Set on each button event and read by the alert callbacks, so a callback acts on whichever
	/// army was clicked last.
	/// </summary>
	private Army _currentArmy;

	public UILabel armyCount;

	/// <summary>
	/// Gold price of the pending speed-up; reset to 0 when the speed-up is confirmed or the player
	/// lacks gold.
	/// </summary>
	private int needGold;

	void Awake () {
		window.addListener(this);
		// This action name is what onTimer compares against.
		_timerEvent = new TimerEvent(this,"updateArmyTask",1000); 
		TimerCenter.timerCenter.addEvent(_timerEvent);
		grids = new List<WindowArmyTaskItem>();
		ArmyTaskManager.instance.addListener(this);

		// The listener is registered before the request, so the manager's later type-2
		// notification reaches this panel.
		ArmyTaskManager.instance.requestArmyTask();
	}


	void OnDestroy()
    {
        // Each registration made in Awake is removed here, so the timer and manager stop calling a
        // destroyed panel.
        window.removeListener(this);

        TimerCenter.timerCenter.removeEvent(_timerEvent);

        ArmyTaskManager.instance.removeListener(this);
    }

    public void init()
    {
        clearGrid();

        buildGrids();
    }

    public void buildGrids()
    {
        // Starts a new list, so only the items built here are updated by later ticks.
        grids = new List<WindowArmyTaskItem>();

		ArmyQueue armyQueue = ArmyTaskManager.instance.getArmyQueue();
		
		if(armyQueue.getArmyLength() != 0){
			Army[] armies = armyQueue.getArmies();
			for (int i = 0; i < armies.Length; i++)
			{
				if (armies[i] == null)
				{
					continue;
				}

				// Each item is parented to the grid at unit scale and zero position, tied to the
				// scroll panel for dragging, and given its army.
				GameObject armyItem = ResourceManager.instance.creatGameObject("scenes/windows/army/WindowArmyTaskItem");
                armyItem.transform.parent = grid.transform;
                armyItem.transform.localScale = Vector3.one;
                armyItem.transform.localPosition = Vector3.zero;
                armyItem.GetComponent<UIDragPanelContents>().draggablePanel = content;
                armyItem.GetComponent<WindowArmyTaskItem>().setData(armies[i]);

                grids.Add(armyItem.GetComponent<WindowArmyTaskItem>());
			}
		}
		// Asks the grid to lay out the new children.
		grid.repositionNow = true;

		// The counter shows occupied slots against the VIP limit, e.g. 2/3.
		armyCount.text = armyQueue.getArmyLength() +"/"+ armyQueue.getMaxLength(Player.self.getVipLevel());
    }

    public void update()
    {
        for (int i = 0; i < grids.Count; i++)
        {
            grids[i].update();
        }

		ArmyQueue armyQueue = ArmyTaskManager.instance.getArmyQueue();
		armyCount.text = armyQueue.getArmyLength() +"/"+ armyQueue.getMaxLength(Player.self.getVipLevel());
    }

    public void clearGrid()
    {
        // Removes the grid's children through TransformKit and drops the item list.
        TransformKit.destroyImmediateChilds(grid.transform);

        grids = new List<WindowArmyTaskItem>();
    }

    public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "updateArmyTask")
        {
            update();
        }
    }



    public void change(object source, int type)
    {
        // 3034 is a cancel: castle-fight armies go to attackBattleCityCancel whether garrisoned or
        // marching. Otherwise a garrison cancels through garrisonCancle and a marching army
        // through cancleArmy, each after confirmation.
        if (type == 3034)
        {
            _currentArmy = ((NGUI_buttonBase)source).data as Army;

			if(_currentArmy.isGarrison())
			{
				
				if(_currentArmy.castleFight()){
					Alert.show("@alert","@window army task desc9",new Alert.YesFun(attackBattleCityCancel), new Alert.NoFun(noFun));
				}else{
                    Alert.show("@alert", "@window army task desc9", new Alert.YesFun(garrisonCancle), new Alert.NoFun(noFun));
	            }
			}
			else
			{
				
				if(_currentArmy.castleFight()){
					Alert.show("@alert","@window army task desc9",new Alert.YesFun(attackBattleCityCancel), new Alert.NoFun(noFun));
				}else{
                    Alert.show("@alert", "@window army task desc5", new Alert.YesFun(cancleArmy), new Alert.NoFun(noFun));
				}
			}
		}
		else if (type == 3043)
		{
			// 3043 rebuilds the whole grid.
			clearGrid();
			
			buildGrids();
		}
		else if (type == 3033)
        {
           _currentArmy = ((NGUI_buttonBase)source).data as Army;

            // 3033 is a speed-up; a garrison cannot be sped up and only gets a notice.
            if (_currentArmy.isGarrison())
            {
                Alert.show("@alert", "@window army task desc15");
                return;
            }

            // One gold per started 120 seconds left: 300 s gives 300/120+1 = 3. Integer division
            // truncates toward zero, so a past arrival of -300 s gives -1, which the next line
            // raises to 1.
            needGold = (_currentArmy.getArriveTime() - TimeKit.getSecondTime()) / 120 + 1;
            needGold = needGold > 0 ? needGold : 1;



            // With enough gold the player confirms the price; otherwise the no-gold flow opens and
            // the price is dropped.
            if (Player.self.checkDecrGold(needGold))
            {

                Alert.show("@alert", Translator.trans("window army task desc16", "" + needGold), new Alert.YesFun(attackSpeedUp), new Alert.NoFun(noFun));

            }
            else
            {

                GoldLackKit.noGold("WindowMagicT10", needGold.ToString());
                needGold = 0;
            }


		}
		else if (type == 3049)
		{
			 // 3049 opens the tips window for the clicked army.
			 _currentArmy = ((NGUI_buttonBase)source).data as Army;

			WindowArmyTips window = WindowManager.openWindow("WindowArmyTips") as WindowArmyTips;
			window.army = _currentArmy;
		}
	}

	private void noFun()
	{
	}

	private void attackBattleCityCancel()
	{
		ArmyTaskManager.instance.attackBattleCityCancel(_currentArmy.getId());
	}

    private void garrisonCancle()
    {
		ArmyTaskManager.instance.garrisonCancel(_currentArmy.getId());
	}

    private void cancleArmy()
    {
		ArmyTaskManager.instance.attackCancel(_currentArmy.getId());
	}
	
	/**
	 * 攻击加速 
	 */
	private void attackSpeedUp(){
        needGold = 0;

		ArmyTaskManager.instance.attackSpeedUp(_currentArmy.getId());
	}

    /// <summary>
    /// This and the other empty change overloads do nothing here; only the two-argument and
    /// object-value forms act.
    /// </summary>
    public void change(object source, int type, int value1)
    {
	}

    public void change(object source, int type, int v1, int v2) { }

    public void change(object source, int type, int v1, int v2, int v3) { }

    public void change(object source, int type, int v1, long v2, int v3) { }

    public void change(object source, int type, object value1)
    {

		// Only type 2 from ArmyTaskManager triggers a rebuild; other sources and types are
		// ignored.
		if(source == ArmyTaskManager.instance && type == 2){

			init();
		}
		
	}

    public void change(object source, int type, object v1, object v2) { }

    public void change(object source, int type, object v1, object v2, object v3) { }
}
