/*
 * Shows details of one castle: name with coordinates, union leader and remaining protection time.
 * begin sends a detail request for the castle's coordinates and starts a one-second timer. The
 * reply replaces the castle object with one built from the returned type, and each tick redraws
 * the labels from it. The fight button opens the fight window for this castle, but while the
 * castle is protected only a player whose union name matches the castle's may do so.
 */
using System.Collections;
using UnityEngine;

public class WindowBattleCityInfo : NGUI_windowBase, ActionListener, TimerListener
{
	public UILabel cityNameLabel;
	public UILabel unionLeaderLabel;
	public UILabel protectedTimeLabel;
	public UILabel cityAwardLabel;
	CastleBases _castleBases;
	
	/// <summary>
	/// Stays false until the detail reply arrives, so update leaves the labels alone until then.
	/// </summary>
	bool inited = false;
	
	
	TimerEvent _timerEvent;
	bool isLoadWindow=false;
	
	
	protected override void begin () {
		base.begin ();
		getBattleCityInfoMore ();
		_timerEvent = new global::TimerEvent (this, "update", 1000);
		TimerCenter.timerCenter.addEvent (_timerEvent);
	}

	public override void init() {
		base.init();
		
		SceneManager.instance.getScene().addListener(this);
	}
	
	
	/// <summary>
	/// Must be called before begin, because the request reads the castle's coordinates.
	/// </summary>
	public void setData(CastleBases castleBases)
	{
		_castleBases = castleBases;
	}
	
	public override void change (object source, int type) {
		base.change (source, type);
		if(type == (int)PlayEnum.WINDOW_BATTLE_CITY_FIGHT)
		{
			if(_castleBases.isInProtectedTime(TimeKit.getSecondTime()))//处于保护时间时自己只能打自己的城堡
			{
				// A castle with no union name never matches, so it gets the alert while protected.
				if(!string.IsNullOrEmpty(_castleBases.getUnionName()) && _castleBases.getUnionName() == Player.self.getManorBases().getUnionName())
				{
					WindowBattleCityFight window = WindowManager.openWindow("WindowBattleCityFight") as WindowBattleCityFight;
					window.setData(_castleBases);
					WindowManager.closeWindow (this.name, true);
				}
				else
				{
					Alert.show("@alert", "@window army task err14");
				}
				
			}
			else
			{
				WindowBattleCityFight window = WindowManager.openWindow("WindowBattleCityFight") as WindowBattleCityFight;
				
				window.setData(_castleBases);
				WindowManager.closeWindow (this.name, true);
			}
		}
		else if(type == (int)PlayEnum.SELECT_RECORD)
		{
			WindowSelectRecord windowSelectRecord = WindowManager.openWindow("WindowSelectRecord") as WindowSelectRecord;
			windowSelectRecord.setData(_castleBases.getName(), _castleBases.getX(), _castleBases.getY());
		}
	}
	
	private void getBattleCityInfoMore()
	{
		WindowLoadingManager.OpenLoading();
		ByteBuffer data = new ByteBuffer();
		//推送类型，指定城堡
		data.writeByte ((int)2);
		data.writeShort ( (short)_castleBases.getX());
		data.writeShort ( (short)_castleBases.getY());
		
		ActionEvent actionEvent = new ActionEvent(this, "getBattleCityInfoMore");
		DataAccessHandler.instance.access(TcpManager.connect, 1022, data, actionEvent);
	}
	
	IEnumerator OpenLoad (float wtime) {
		yield return new WaitForSeconds (wtime);
		WindowManager.openWindow ("WindowLoading");
	}

	public void action (ActionEvent actionEvent)
	{
		isLoadWindow = true;
		string type = (string)actionEvent.action;
		if(type ==  "getBattleCityInfoMore")
		{
			if(actionEvent.isOK())
			{
				WindowLoadingManager.CloseLoading();
				inited = true;
				ByteBuffer data =  actionEvent.parameter as ByteBuffer;
				//填入新的城堡类型
				int bigType = data.readShort();
				// The leading short picks the concrete castle type from the factory, which then
				// reads its own view fields from the rest of the buffer.
				_castleBases = Bases.factory.newSample(bigType) as CastleBases;
				_castleBases.bytesViewRead (data);
				update ();
			}
			else
			{
				WindowLoadingManager.CloseLoading();
				DataAccessException e = actionEvent.parameter as DataAccessException;
				Log.error("getBattleCityInfoMore is error,message=" + e.Message, e);
			}
		}
	}
	
	public void onTimer(TimerEvent timerEvent) {
		if(timerEvent.getAction() == "update")
		{
			update();
		}
	}

	
	public override void update()
	{
		base.update ();
		if(inited)
		{
			cityNameLabel.text = _castleBases.getName()+"("+_castleBases.getX()+","+_castleBases.getY()+")";
			if(!string.IsNullOrEmpty(_castleBases.getUnionLeaderName()))
			{
				unionLeaderLabel.text = _castleBases.getUnionLeaderName();
			}
			else
			{
				unionLeaderLabel.text = "@null";
			}
			
			// Remaining protection in seconds; an end time of 5000 at time 4880 shows 120, and
			// zero or less shows the placeholder.
			if(_castleBases.getProtectedEndTime() - TimeKit.getSecondTime() > 0)
			{
				protectedTimeLabel.text = DateKit.toString(_castleBases.getProtectedEndTime() - TimeKit.getSecondTime());
			}
			else
			{
				protectedTimeLabel.text = "@null";
			}
		}
	}

	/// <summary>
	/// Removes the scene listener and the timer so neither calls back into a destroyed window.
	/// </summary>
	public override void OnDestroy ()
	{
		SceneManager.instance.getScene().removeListener(this);
		TimerCenter.timerCenter.removeEvent (_timerEvent);
		base.OnDestroy ();
	}

}
