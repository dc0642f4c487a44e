/*
 * Shows the detail panel for one union attribute effect: name, level, upgrade time, description
 * and a grid comparing what the next level needs with what the union holds. The caller sets effect
 * and then calls update, which reads the player's cached union, draws the panel and starts a
 * one-second timer. While the effect has a queued technology task, each tick updates the countdown
 * and progress bar, and at zero it returns to the science list. change handles back, stop-refresh
 * and upgrade commands. An upgrade that passes the local check is sent to the server, and action
 * reads the result code and the updated union.
 */
using UnityEngine;

public class ShowUnionScienceDes : MonoBehaviour,IView,ActionListener,ChangeListener, TimerListener
{
	#region 强化了 效果
	
	public IconGrid icon ;
	public UILabel 	labelName;
	public UILabel 	labelTime;
	public UILabel 	labelBarTime;
	
	public UILabel 	labelDescribeNeed;
	public UILabel 	labelDescribe;
	
	public UISlider	timeBar;
	
	/// <summary>
	/// Parent window whose groups this panel hides and shows; assigned from outside.
	/// </summary>
	[HideInInspector]public WindowUnionScience fawin;
	
	
	public UITable 	contentXBOX2;
	
	/// <summary>
	/// Slot 0 is the level requirement and slots 1 to 5 the resources; ShowUI fills both arrays,
	/// and a slot whose need is 0 gets no grid row.
	/// </summary>
	[HideInInspector] public  int[] boxNeed = new int[6];//升级需求目标
	[HideInInspector] public  int[] boxHave = new int[6];//拥有材料
	
	private Union union;
	
	/// <summary>
	/// Effect being shown; it must be set before update, since drawing, the countdown and the
	/// upgrade request all read it.
	/// </summary>
	public ChangeAttributeEffect effect;
	
	private TimerEvent timeEvent;

	#endregion

	public void update()
	{
		union=Player.self.getManorBases().getUnion();
		UpdateTime();
		ShowUI();
		// A new timer is created and registered on each update call; back (43), stop-refresh (14),
		// a successful upgrade and the countdown reaching zero each remove the current one.
		timeEvent=new TimerEvent(this,"ShowUnionScienceDestimers",1000);
		TimerCenter.timerCenter.addEvent (timeEvent);
		// While a task for this effect is queued, the progress bar replaces the static upgrade
		// time.
		if(isUpLevelUnion()!=null)
		{
			labelTime.gameObject.SetActive(false);
			timeBar.gameObject.SetActive(true);
		}
		else
		{
			labelTime.gameObject.SetActive(true);
			timeBar.gameObject.SetActive(false);
		}
	}

	void OnDestroy()
	{
		TimerCenter.timerCenter.removeEvent (timeEvent);
	}
	
	public void onTimer(TimerEvent timerEvent)
	{
		// Ticks are matched by action name and skipped while no union has been loaded.
		if(timerEvent.getAction()=="ShowUnionScienceDestimers" && union!=null)
		{
			UpdateTime();
		}
	}
	
	//定时器刷新时间
	void UpdateTime()
	{
		if(isUpLevelUnion()!=null)
		{
			int time=isUpLevelUnion().getLeaveTime();
			labelBarTime.text = DateKit.toString (time);
			// Progress is the finished share of the effect's produce time: 30 seconds left of 120
			// gives 1 - 30/120 = 0.75.
			timeBar.sliderValue=1f-time*1f/effect.getProduceTime();
			// At zero the timer stops and the window goes back to the science list, whose update
			// refetches the union.
			if(time<=0)
			{
				TimerCenter.timerCenter.removeEvent (timeEvent);
				fawin.leftGroup.SetActive (false);
				fawin.centerGroup.SetActive (true);
				fawin.rightGroup.SetActive (false);
				fawin.UnionScienceDesGroup.SetActive (false);
				fawin.UnionUpLevelDesGroup.SetActive (false);
				fawin.unionScience.update ();
			}
		}
	}
	
	//显示时间!
	public TechnologyTask isUpLevelUnion()
	{
		// Returns the queued technology task for this effect's sid, or null when there is no union
		// or no such task.
		if (union == null)
		{
			return null;
		}
		
		UnionQueue queue = union.getQueue ();
		TechnologyTask task = new TechnologyTask ();
		task=queue.getTechnologyTask(effect.getSid());
		if(task==null)
		{
			return null;
		}

		return task;
	}
	
	//默认的显示ui
	void ShowUI()
	{
		int currentLevel = effect.getLevel();
		labelName.text = effect.getName()+" "+StringKit.toLevel(currentLevel);
		labelTime.text = DateKit.toString (effect.getProduceTime());
		icon.spriteName = effect.getStyle();
		labelDescribe.text = effect.getDesc ();

		// Old requirement rows are destroyed, at the end of the frame, before the new ones are
		// added.
		foreach (Transform t in contentXBOX2.transform) {
			Destroy (t.gameObject);
		}
		// Requirements are drawn only when the union's level-up cost table is loaded.
		if (Union.UPLEVEL_CONSUMES != null) {
			if (currentLevel >= Union.UPLEVEL_CONSUMES.Length) {
				currentLevel = Union.UPLEVEL_CONSUMES.Length - 1;
			}
			// need is read by resource slot 1 to 5; slot 0 of the grid instead compares the
			// effect's next level with the union's level.
			int[] need = effect.getProduceConsumes() as int[];
			// Example: an effect at level 2 needs union level 3 for its next upgrade.
			boxNeed[0] = effect.getLevel() + 1;				
			boxHave [0] = union.getLevel ();//技术馆等级

			boxNeed [1] = need[1];
			boxHave [1] = union.getResources () [1];//钱数
			
			boxNeed [2] = need[2];
			boxHave [2] = union.getResources () [2];	//铁数量	
			
			boxNeed [3] = need[3];
			boxHave [3] = union.getResources () [3];//木材数量
			
			boxNeed [4] = need[4];
			boxHave [4] = union.getResources () [4];//皮革
			
			boxNeed [5] = need[5];
			boxHave [5] = union.getResources () [5];//食物数量；

			for (int i = 0; i < 6; i++) {
				if (boxNeed [i] != 0)
				{
					WindowBuildItem item = ResourceManager.instance.creatGameObject ("scenes/windows/science/WindowScience_XBOX")
							.GetComponent<WindowBuildItem> ();
					item.transform.parent = contentXBOX2.transform;
					item.transform.localPosition = new Vector3 (0, 0, -10);
					item.transform.localScale = new Vector3 (1, 1, 1);
					item.gameObject.name = "0" + i;
					// A requirement is met when need is at most have; met rows show the ok mark
					// and a white have value, unmet rows hide the mark and show have in red.
					bool isOk=boxNeed [i] <= boxHave [i];
					if (!isOk) {
						item.okSprite.alpha = 0;
					}
					else
					{
						item.okSprite.alpha=1;
					}
					// Slot 0 formats levels with toLevel, slots 1 to 5 format amounts with
					// intToThousand, each with its own label key and icon.
					if (i == 0)
					{
						item.kindLabel.text = Translator.trans ("Alliance1");
						item.needLabel.text = StringKit.toLevel (boxNeed [i]);
						item.haveLabel.text =ColorKit.setLabelColor(StringKit.toLevel (boxHave [i]),isOk?UILabelColor.white:UILabelColor.red);
						item.iconSprite.spriteName = "icon_ui_rank";
					} else if (i == 1)
					{
						item.kindLabel.text = Translator.trans ("money");
						item.needLabel.text = StringKit.intToThousand (boxNeed [i]);
						item.haveLabel.text =ColorKit.setLabelColor( StringKit.intToThousand (boxHave [i]),isOk?UILabelColor.white:UILabelColor.red);
						item.iconSprite.spriteName = "icon_ui_money";
					} else if (i == 2)
					{
						item.kindLabel.text = Translator.trans ("iron");
						item.needLabel.text = StringKit.intToThousand (boxNeed [i]);
						item.haveLabel.text =  ColorKit.setLabelColor( StringKit.intToThousand (boxHave [i]),isOk?UILabelColor.white:UILabelColor.red);
						item.iconSprite.spriteName = "icon_ui_iron";
					} else if (i == 3)
					{
						item.kindLabel.text = Translator.trans ("wood");
						item.needLabel.text = StringKit.intToThousand (boxNeed [i]);
						item.haveLabel.text =  ColorKit.setLabelColor( StringKit.intToThousand (boxHave [i]),isOk?UILabelColor.white:UILabelColor.red);
						item.iconSprite.spriteName = "icon_ui_wood";
					} else if (i == 4)
					{
						item.kindLabel.text = Translator.trans ("leather");
						item.needLabel.text = StringKit.intToThousand (boxNeed [i]);
						item.haveLabel.text =  ColorKit.setLabelColor( StringKit.intToThousand (boxHave [i]),isOk?UILabelColor.white:UILabelColor.red);
						item.iconSprite.spriteName = "icon_ui_leather";	
					}
					else if (i == 5)
					{
						item.kindLabel.text = Translator.trans ("food");
						item.needLabel.text = StringKit.intToThousand (boxNeed [i]);
						item.haveLabel.text =  ColorKit.setLabelColor( StringKit.intToThousand (boxHave [i]),isOk?UILabelColor.white:UILabelColor.red);
						item.iconSprite.spriteName = "icon_ui_food";
					}
				}
			}
		}
		contentXBOX2.repositionNow = true;
	}

	//点击确定按钮 网路协议
	private void UpLevelEffect()
	{
		yesUp ();
	}
	
	/// <summary>
	/// Sends the upgrade request as the command byte followed by the effect's sid as a short; the
	/// reply comes back to action under "UPLEVEL_EFFECT".
	/// </summary>
	private void yesUp()
	{
		ByteBuffer bytes = new ByteBuffer ();
		bytes.writeByte (UnionPortDef.UPLEVEL_EFFECT);
		bytes.writeShort (effect.getSid());
		ActionEvent dae = new ActionEvent (this, "UPLEVEL_EFFECT");		
		DataAccessHandler.instance.access (TcpManager.connect, 1016, bytes, dae);
	}
	
	private void noUp()
	{
	}
		
	#region ActionListener 成员
	
	public void action(ActionEvent actionEvent)
	{
		string action = (string)actionEvent.action;
		if (action == "UPLEVEL_EFFECT")
		{
			if (actionEvent.isOK ())
			{
				ByteBuffer bf = (ByteBuffer)actionEvent.parameter;
				
				//-1:未知错误
				//0:成功
				//1:联盟科技馆等级不够
				//2:升级的效果已经到顶级了
				//3:资源不够
				int result=bf.readUnsignedByte();
				
				// After the result byte the reply carries the union whatever the result, so the
				// cached union is refreshed, or created when the player had none, and passed to
				// the parent window.
				Union u = Player.self.getManorBases().getUnion ();
				
				if(u==null)
				{
					u = new Union ();
					u.bytesRead (bf);
					Player.self.getManorBases().setUnion (u,Player.self);
					fawin.setUnion (u);
				}
				else
				{
					u.bytesRead (bf);
					fawin.setUnion (u);
				}
				
				// On success the timer stops and the window returns to the science list, which
				// refetches the union so the new task appears there.
				if(result==0)
				{
					TimerCenter.timerCenter.removeEvent (timeEvent);
				
					Tips.show("@unionUplevelscience0");
					fawin.leftGroup.SetActive (false);
					fawin.centerGroup.SetActive (true);
					fawin.rightGroup.SetActive (false);
					fawin.UnionScienceDesGroup.SetActive (false);
					fawin.UnionUpLevelDesGroup.SetActive (false);
					fawin.unionScience.update ();
				}
				else
				{
					// Other codes pick a tip key by number, for example 3 gives
					// "@unionUplevelscience3".
					Tips.show("@unionUplevelscience"+result);
				}
				
			}
			else
			{
				//打开错误报告
				DataAccessException de = actionEvent.parameter as DataAccessException;
				Debug.Log (de.Message);	
				NetErrorManager.Instance.NetErrorPrograss(de);
			}
		}
	}
	
	
	/// <summary>
	/// Closes this window and, when the player's union id is 0, opens the union application window.
	/// </summary>
	private void NoUnion()
	{
		//关闭弹出框体
		WindowManager.closeWindow (name,true);
		
		long unionId=Player.self.getManorBases().getUnionId();
		if(unionId==0)
		{
			//联盟申请
			WindowManager.openWindow("WindowUnion_Apply");
		}
		
	}
	
	#endregion
	
	#region ChangeListener 成员
	
	public void change(object source, int type)
	{
		// 43 goes back to the science list without refreshing it and stops the countdown.
		if (type == 43)
		{						
			//返回
			TimerCenter.timerCenter.removeEvent (timeEvent);
			fawin.leftGroup.SetActive (false);
			fawin.centerGroup.SetActive (true);
			fawin.rightGroup.SetActive (false);
			fawin.UnionScienceDesGroup.SetActive (false);
			fawin.UnionUpLevelDesGroup.SetActive (false);
		}
		else if (type == 14)//取消刷新
		{
			// 14 only stops the countdown and leaves the panel as it is.
			TimerCenter.timerCenter.removeEvent (timeEvent);
		}
		else if (type == 1520)//升级
		{						
			//升级 
			int enbale=union.checkUpEffectLevel(effect.getSid(),Player.self);
			if( enbale != 0)//不满足则提示
			{
				Tips.show("@unionUplevelscience"+enbale);
			}
			else
			{
				UpLevelEffect();
			}
						
		}
		
	}
	
	public void change(object source, int type, int value)
	{
		
	}
	
	public void change(object source, int type, int v1, int v2)
	{
		
	}
	
	public void change(object source, int type, int v1, int v2, int v3)
	{
		
	}
	
	public void change(object source, int type, int v1, long v2, int v3)
	{
		
	}
	
	public void change(object source, int type, object value)
	{
		
	}
	
	public void change(object source, int type, object v1, object v2)
	{
		
	}
	
	public void change(object source, int type, object v1, object v2, object v3)
	{
		
	}
	
	#endregion
}
