/*
 * Builds a formation from union soldiers against a world city, sends it into battle, and lists the
 * union's active armies with countdowns. setCastleBases puts the city coordinates on a fresh Army
 * and chooses the attack or defense label. The left panel edits that army's slots through select,
 * clear, auto-fill and drag-swap events in change, and Update redraws the slots every frame, so
 * these edits appear without explicit refresh calls. attack, troop and getUnionArmyInfo send
 * requests whose replies arrive in action, and the one-second timer reloads the queue when a task
 * row completes.
 */
using System.Collections.Generic;
using UnityEngine;

public class WindowUnionArmyFight : NGUI_windowBase, ActionListener,TimerListener
{	
	//组件
    public UIEventListener attackButton;

    public UILabel strengthLabel;
	public UILabel soldierMaxNum;

	public UILabel attackButtonLabel;

	public UILabel curArmy;

    public GameObject leftGroup;
    public GameObject rightGroup;

    public GameObject button1;
    public GameObject button2;

	/// <summary>
	/// Index i of armyBoxs, closeButtons, selectButtons and leftSoldierIcons is slot i of the army;
	/// showArmy reads sids and nums at the same indices.
	/// </summary>
	public ArmyBox[] armyBoxs;
	public NGUI_buttonBase[] closeButtons;
	public NGUI_buttonBase[] selectButtons;

    public UISprite[] leftSoldierIcons; 
	
	//服务器的阵型
	public Transform rightContent;
 	//阵型数据
	private Army army;
	/// <summary>
	/// Target city; its coordinates are reapplied to each new Army after an attack.
	/// </summary>
	private CastleBases bases;

	private ArmyQueue armyQueue ;
	private Army currentArmy;

	private TimerEvent timerEvent;
    private List<WindowArmyTaskItem> taskItems;

    public override void init()
    {
        base.init();
        SceneManager.instance.getScene().addListener(this);
		showGroup (true, false);
        initButtonEvent();	
		initButtons ();

		armyQueue = new ArmyQueue ();
		getUnionArmyInfo ();
		curArmy.text = Translator.trans("WIndowUnionArmy_armyTask","0", Player.self.getManorBases().getUnion().getMaxArmyNum().ToString());

		// taskItems starts as an empty list, so the timer loop runs over zero rows until the queue
		// arrives.
		taskItems = new List<WindowArmyTaskItem> ();
		timerEvent = new TimerEvent (this, "updateArmyTask", 1000L);
		TimerCenter.timerCenter.addEvent (timerEvent);
    }
    public void setCastleBases(CastleBases bases)
    {
        this.bases = bases;
        // Defense is shown when the castle has any union id, or when both ids are equal. Castle 0
        // with player union 5 shows attack; castle 0 with player union 0 shows defense; castle 7
        // shows defense.
        if (bases.getUnionId() != 0 || bases.getUnionId() == Player.self.getManorBases().getUnionId())//如果城池公会为空 且 当前公会不为空就进攻，其他情况就是防守
        {
            attackButtonLabel.text = "@WindowWorldCityOne_defense";
        }
        else
        {
            attackButtonLabel.text = "@WindowWorldCityOne_attack";
        }
        // A fresh Army aimed at the castle coordinates holds the formation being edited.
        army = new Army();
        army.setTargetX(bases.getX());
        army.setTargetY(bases.getY());
        showArmy();
    }
    private void initButtonEvent()
    {
        attackButton.onClick = buttonEventHandle;
    }

    private void buttonEventHandle(GameObject obj)
    {
        if(attackButton.gameObject == obj)
        {
            // When army.isNull() reports true, nothing is sent.
            if(army.isNull())
            {
                return;
            }
            attack();
        }
    }

    private void initButtons()
    {
        // Each close and select button stores its slot index in data, and change casts it back to
        // int.
        for (int i = 0; i < closeButtons.Length; i++)
        {
            closeButtons[i].data = i;
        }
        for (int i = 0; i < selectButtons.Length; i++)
        {
            selectButtons[i].data = i;
        }
    }


    public override void change(object source, int type)
    {
        base.change(source, type);
        //验选单位
        if (type == NGUITools.CHANGE_ARMY_SELECT)
        {
            NGUI_buttonBase button = (NGUI_buttonBase)source;
            WindowArmySelect window = WindowManager.openWindow("WindowArmySelect") as WindowArmySelect;
            Union union = Player.self.getManorBases().getUnion();
            // The selection window receives this army, the slot index, and the union's soldiers
            // and commander value.
            window.init(army, (int)button.data, union.getSoldiers(), union.getCommanderValue());
        }
        else if (type == NGUITools.CHANGE_ARMY_CLOSE)
        {
            NGUI_buttonBase button = (NGUI_buttonBase)source;
            // Clears the slot whose close button was pressed; the next Update redraws it as empty.
            army.clearSoldier((int)button.data);
        }
        else if (type == NGUITools.CHANGE_GROUP_STATE)
        {
            NGUI_buttonBase buttonBase = source as NGUI_buttonBase;
            if (this.button1 == buttonBase.gameObject)
            {
                if (NGUITools.GetActive(this.rightGroup))
                {
                    showGroup(true, false);
                }
            }
            else if (this.button2 == buttonBase.gameObject)
            {
                if (NGUITools.GetActive(this.leftGroup))
                {
                    showGroup(false, true);
                }
            }
        }
        else if (type == NGUITools.CHANGE_TROOP)
        {
            currentArmy = ((NGUI_buttonBase)source).data as Army;
            Alert.show(Alert.ALERT, "@WindowUnionArmyFight_troop", new Alert.YesFun(this.troop), Alert.OK, Alert.CANCLE);
        }
        else if (type == NGUITools.CHANGE_LOOK_UNION_FIGHT)
        {
            Debug.Log("nothing happened");
        }
        else if (type == NGUITools.CHANGE_ARMY_AUTO_SET)
        {
            Union union = Player.self.getManorBases().getUnion();
            // autoArmy(null) returns a filled formation or null. A new army takes over the current
            // target, so the castle coordinates carry over.
            Army army1 = union.autoArmy(null);
            if (army1 != null)
            {
                army1.setTargetX(army.getTargetX());
                army1.setTargetY(army.getTargetY());
                this.army = army1;
                showArmy(this.army);
            }
        }
        else if (type == NGUITools.CHANGE_ARMY)
        {
            FollowGird follow = (FollowGird)source;
            int index = (int)follow.data;
            Vector3 v = follow.transform.position;
            Vector3 s = follow.transform.lossyScale;
            // Drag swap: the dragged icon's rectangle, lowered by 40% of the first slot icon's
            // world height, is tested against each slot icon. With a height of 0.5 the offset is
            // 0.2. The first slot hit is swapped with the dragged index; a drop on its own slot or
            // on no slot changes nothing.
            float size = leftSoldierIcons[0].transform.lossyScale.y * 0.4f;
            Rectangle r1 = new Rectangle(v.x, v.y - size, s.x, s.y);
            for (int i = 0; i < leftSoldierIcons.Length; i++)
            {
                v = leftSoldierIcons[i].transform.position;
                s = leftSoldierIcons[i].transform.lossyScale;
                Rectangle r2 = new Rectangle(v.x, v.y, s.x, s.y);
                if (Rectangle.isHit(r1, r2))
                {
                    if (index != i)
                    {
                        army.swap(index, i);
                    }
                    return;
                }
            }
        }
    }
	
	/**
	 * 显示阵型
	 * @param _army 阵型
	 */
    private void showArmy(Army _army)
    {
        // Renders the slots of the given army like showArmy() does, but leaves the strength and
        // commander labels unchanged.
        int[] sids = _army.getSoldierSids();
        int[] nums = _army.getSoldierNums();
        Soldier soldier = null;
        for (int i = 0; i < nums.Length; i++)
        {
            // A slot counts as filled only when both sid and count are non-zero. A filled slot
            // shows its box and hides the select button; an empty slot does the reverse.
            if (sids[i] != 0 && nums[i] != 0)
            {
                //公会战斗中左边的点击按钮
                selectButtons[i].gameObject.SetActive(false);
				armyBoxs[i].gameObject.SetActive(true);
                soldier = Soldier.factory.getSample(sids[i]) as Soldier;
                armyBoxs[i].icon.spriteName = soldier.getHeadStyle();
                armyBoxs[i].name.text = soldier.getName();
                armyBoxs[i].num.text = nums[i].ToString();
                // The drag icon carries the slot index that the CHANGE_ARMY branch reads back as
                // index.
                armyBoxs[i].GetComponentInChildren<DragIcon>().data = i;
            }
            else
            {
                //公会战斗中左边的点击按钮
                selectButtons[i].gameObject.SetActive(true);
				armyBoxs[i].gameObject.SetActive(false);
            }
        }   
    }
	
	private void showArmy()
	{    
	    //公会信息，总战力、能带兵数量
	    Union union = Player.self.getManorBases().getUnion();
        // Update calls this every frame, so it returns quietly until an army exists and the player
        // has a union.
        if (army == null || union == null)
        {
            return;
        }
	    // Strength is computed from the army together with the union; the second label shows the
	    // union's commander value.
	    strengthLabel.text = army.getCombatValue(union).ToString();
	    soldierMaxNum.text = union.getCommanderValue().ToString();
	
		//当前布阵
	    int[] sids = army.getSoldierSids ();
	    int[] nums = army.getSoldierNums ();
	    Soldier soldier = null;	
	    for (int i=0; i < nums.Length; i++) 
	    {
			if(sids[i] != 0 &&nums[i] != 0)
			{
                //公会战斗中左边的点击按钮
                selectButtons[i].gameObject.SetActive(false);
				armyBoxs[i].gameObject.SetActive(true);
				soldier = Soldier.factory.getSample(sids[i]) as Soldier ;
				armyBoxs[i].icon.spriteName = soldier.getHeadStyle();
                armyBoxs[i].name.text = soldier.getName();
                armyBoxs[i].num.text = nums[i].ToString();
                armyBoxs[i].GetComponentInChildren<DragIcon>().data = i;
			}
			else
			{
                //公会战斗中左边的点击按钮
                selectButtons[i].gameObject.SetActive(true);
				armyBoxs[i].gameObject.SetActive(false);
			}
		}
	}

    private void showGroup(bool a, bool b)
    {
        leftGroup.SetActive(a);
        rightGroup.SetActive(b);
    }
	
	/**
	 * 攻击
	 */
	private void attack()
    {
		WindowLoadingManager.OpenLoading();
		ByteBuffer requestParam = new ByteBuffer () ;
		requestParam.writeByte(UnionPortDef.WORLDCITY_FIGHT);
	    // The army writes itself into the request after the WORLDCITY_FIGHT byte.
	    this.army.bytesWrite(requestParam) ;
		ActionEvent action = new ActionEvent (this,"attack");
		DataAccessHandler.instance.access(TcpManager.connect , MessageDef.UNION , requestParam ,  action);
	}

	/**
	 * 撤销出军
	 */
	private void troop()
    {
		WindowLoadingManager.OpenLoading();
		ByteBuffer requestParam = new ByteBuffer () ;
		requestParam.writeByte(ArmyPortDef.TROOP);
		requestParam.writeByte( currentArmy.getId()) ;
		ActionEvent action = new ActionEvent (this,"troop");
		action.setTemp(currentArmy);
		DataAccessHandler.instance.access(TcpManager.connect , MessageDef.ARMY , requestParam ,  action);
	}

	/**
	 * 获取公会军队列表
	 */
	private void getUnionArmyInfo()
    {
		WindowLoadingManager.OpenLoading();
		ByteBuffer requestParam = new ByteBuffer () ;
		requestParam.writeByte(UnionPortDef.GET_UNION_ARMYINFO);
		ActionEvent action = new ActionEvent (this,"getUnionArmyInfo");
		DataAccessHandler.instance.access(TcpManager.connect , MessageDef.UNION , requestParam ,  action);
	}

	/**
	 * 初始化右侧公会军队信息
	 */
	private void showRightGroup()
	{
		TransformKit.destroyChilds(rightContent);
		// Rows and taskItems are reset together, so the timer has nothing stale to tick.
		taskItems = new List<WindowArmyTaskItem>();
		curArmy.text = Translator.trans("WIndowUnionArmy_armyTask", "0", Player.self.getManorBases().getUnion().getMaxArmyNum().ToString());
		if (armyQueue == null)
		{
			return ;
		}
		Army[] armys = armyQueue.getArmies(); 
		if (armys == null || armys.Length <= 0)
		{
			return ;
		}
		taskItems = new List<WindowArmyTaskItem>();
		int num = 0;
		for (int i = 0 ; i < armys.Length ; i++ )
		{
			if (armys[i] == null)
			{
				continue;
			}
			GameObject obj = ResourceManager.instance.creatGameObject(ResourceManager.SCENES_PATH + "windows/army/WindowArmyTaskItem");
			obj.transform.parent = rightContent.transform;
			obj.transform.localPosition = new Vector3(0 ,0 , -10 );
			obj.transform.localScale = Vector3.one;
			obj.name = num.ToString("D6"); 
			WindowArmyTaskItem item = obj.GetComponent<WindowArmyTaskItem>();
			item.setData(armys[i]);
			taskItems.Add(item);
			num ++ ;
		}
		curArmy.text = Translator.trans("WIndowUnionArmy_armyTask" , num.ToString() , Player.self.getManorBases().getUnion().getMaxArmyNum().ToString());
		rightContent.GetComponent<UIGrid>().repositionNow = true;
	}

	public void action(ActionEvent actionEvent)
    {
		string type = (string)actionEvent.action;
		//攻击结果
		if(type == "attack")
        {
			if(actionEvent.isOK())
            {
				WindowLoadingManager.CloseLoading();
				ByteBuffer buff = actionEvent.parameter as ByteBuffer ;
                // On result 0 the reply continues with the army queue: the right panel is rebuilt,
                // the sent soldiers leave the union's pool, and a fresh army is aimed at the same
                // castle. Every result other than 13, including 0, then shows the tip for its
                // code; 13 shows an alert with the castle attack limit.
                int result = buff.readUnsignedByte();
				if(result == 0)
                {
					armyQueue.bytesRead(buff);
					showRightGroup();
                    Player.self.getManorBases().getUnion().reduceSoldier(army);
                    army = new Army();
                    army.setTargetX(bases.getX());
                    army.setTargetY(bases.getY());
				}
				if(result == 13)
                {
                    Alert.show(Alert.ALERT, Translator.trans("window army task err13",ArmyTaskManager.ATTACK_BASE_CASTLE_LIMIT.ToString()));
                    return;
                }
                Tips.show("@window army task err"+result);
			}
            else
            {
                DataAccessException bbe = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(bbe);
            }
		}
        else if(type == "getUnionArmyInfo")
        {
            if(actionEvent.isOK())
            {
                WindowLoadingManager.CloseLoading();
                ByteBuffer buff = actionEvent.parameter as ByteBuffer;
                // The queue is parsed only when the leading boolean is true.
                if(buff.readBoolean())
                {
					armyQueue.bytesRead(buff);
                    showRightGroup();
                }
            }
            else
            {
                DataAccessException bbe = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(bbe);
            }
        }
        //队伍更新
        else if(type == "troop")
        {
            if(actionEvent.isOK())
            {
				WindowLoadingManager.CloseLoading();
				ByteBuffer buff = actionEvent.parameter as ByteBuffer ;
				// Same reply layout as in WindowUnionArmy's troop branch: a true first boolean
				// removes the army by id; otherwise a second true boolean precedes a fresh queue.
				// The right panel is rebuilt either way.
				if(buff.readBoolean())
                {
					int id = (actionEvent.getTemp() as Army).getId();
					armyQueue.removeArmy(id, Player.self.getManorBases().getUnion());
				}
				else if(buff.readBoolean())
                {
					armyQueue.bytesRead(buff);
				}
				showRightGroup();
			}
            else
            {
                DataAccessException bbe = actionEvent.parameter as DataAccessException;
                NetErrorManager.Instance.NetErrorPrograss(bbe);
            }
        }
    }

	public void onTimer(TimerEvent timerEvent)
    {
        if (timerEvent.getAction() == "updateArmyTask")
        {
            if (taskItems == null)
            {
                return;
            }
            bool upArmy = false;
            for (int i = 0; i < taskItems.Count; i++)
            {
                // Every row is updated before deciding, and at most one reload is sent per tick.
                if (taskItems[i].update())
                {
                    upArmy = true;
                }
            }
            //出征完成、回城完成需要更新公会军队信息
            if (upArmy)
            {
                getUnionArmyInfo();
            }
        }
	}

    /// <summary>
    /// Runs every frame and redraws the formation, which is how slot edits from change and from the
    /// selection window become visible.
    /// </summary>
    public void Update()
    {
        showArmy();
    }

	void OnDestroy()
	{
        // Removing the timer event stops onTimer from being called on a destroyed window.
        TimerCenter.timerCenter.removeEvent(timerEvent);
	}
}
