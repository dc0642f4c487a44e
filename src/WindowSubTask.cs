/*
 * Shows one chapter's missions as a grid of buttons with star ratings, plus earned/maximum star
 * and ginger counters. setMission stores the missions and builds one taskVO per mission. It then
 * refreshes the counters through update, clears the old buttons and clones the template once per
 * entry. Clicks come back through change: type 13 opens the mission info window for the clicked
 * icon's record, and type 100 shows WindowUI and opens WindowMission if it is not already open.
 * update reads _missions, so setMission must run before it.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowSubTask : NGUI_windowBase
{//任务窗口
    public GameObject buttonTempate;
    public UILabel titleLable;
    public UILabel curStep;
    public UILabel curPower;
    public GameObject container;
    private Mission[] _missions;
    private ChapterMission _chapterMission;
	/*新手指引用*/
	public GameObject guideCloseTarget;
	/// <summary>
	/// Clones made by CreateButton; InitButton destroys them and starts a new list.
	/// </summary>
	List<GameObject> objs=new List<GameObject>();

	public override void init(){
		base.init();

		SceneManager.instance.getScene().addListener(this);		
	}

    /// <summary>
    /// Adds up the maximum stars of every mission and the stars the player has earned; a mission
    /// with no info counts as zero. For example, three missions of 3 stars each, with 2 and 3
    /// earned on two of them, show "5/9".
    /// </summary>
    public override void update()
    {
        base.update();
		int total=0;
		int cur=0;
		for(int i=0;i<_missions.Length;i++){
			total+=_missions[i].getMaxStarLevel();
			MissionInfo info=Player.self.getMissionInfo(_missions[i].getSid());
			if(info!=null)
			{
				cur+=info.getStarLevel();
			}
		}
		curPower.text=Player.self.getGinger()+"/"+Player.self.getMaxGinger();
		curStep.text=cur+"/"+total;
		curPower.text = Player.self.getGinger()+"/"+Player.self.getMaxGinger();
    }

	public override void change (object source, int type)
	{
		if(type==13)
		{
			// Type 13 assumes the source is an IconSubTask whose data is a MissionRecord; any
			// other source makes the cast throw.
			IconSubTask icon=(IconSubTask)source;
            WindowMissionInfo window=WindowManager.openWindow("WindowMissionInfo") as WindowMissionInfo;
            MissionRecord data=(MissionRecord)icon.data;
            window.mission = data.curMission;
            window.update();
			MissionManager.setRecord(data);
			NGUIPosition.ContinueGuide(12);//引导任务

		}else if(type==100){
			GameObject go=WindowManager.instance.getShowWindow("WindowUI");
			go.SetActive(true);
            if (WindowManager.getWindow("WindowMission") == null)
            {
				WindowManager.openWindow("WindowMission",WindowManager.getWindow("WindowUI"));
            }

		}
	}

    /// <summary>
    /// Marks each mission the player can take with bg1 and makes it clickable. A locked mission
    /// gets bg3, and if the entry just before it was open, that entry becomes bg2. For example,
    /// open, open, locked gives bg1, bg2, bg3. Each entry's star value comes from the player's
    /// mission info, or 0 if there is none.
    /// </summary>
    public void setMission(ChapterMission chapterMission,Mission[] missions)
    {
        _missions = missions;
        titleLable.text = chapterMission.getPartName();

		this.chapterMission=chapterMission;
		InitButton();
		List<taskVO> temp=new List<taskVO>();
		taskVO tempvo=null;
		for(int i=0;i<missions.Length;i++){
			Mission m=missions[i];
			taskVO tt=new taskVO();
			MissionInfo info=Player.self.getMissionInfo(m.getSid());
			if(info!=null){
				tt.starValue=info.getStarLevel();
			}
			if(Player.self.checkMission(missions[i]))
			{
				tt.visible=true;
				tt.iconType="icon_mission_bg1";
			}else{
				tt.visible=false;
				tt.iconType="icon_mission_bg3";
				if(tempvo!=null&&tempvo.visible)
				tempvo.iconType="icon_mission_bg2";
			}
			tempvo=tt;
			temp.Add(tt);
		}
		// update needs _missions, which was set at the top of this method.
		update();
		InitButton();
		CreateButton(temp);
    }

	public ChapterMission chapterMission {
		get {
			return this._chapterMission;
		}
		set {
			_chapterMission = value;
		}
	}

	/// <summary>
	/// Hides the template so only the clones show, and destroys every earlier clone.
	/// </summary>
	void InitButton(){
		NGUITools.SetActive(buttonTempate,false);

		for(int i=0;i<objs.Count;i++){
			Destroy(objs[i]);
		}
		objs=new List<GameObject>();
	}


	/// <summary>
	/// Entry i must match _missions[i], because each button's MissionRecord is built from that
	/// index. Stars light up to the starValue. For example, a value of 2 on a 3-star icon gives fg,
	/// fg, bg, and 0 or less leaves every star bg.
	/// </summary>
	void CreateButton(List<taskVO> data){
	
		for( int i= 0;i<data.Count;i++){
			taskVO vo=data[i];
			GameObject buttonItem=(GameObject)Instantiate(buttonTempate);
			objs.Add(buttonItem);
			buttonItem.transform.parent=container.transform;
			buttonItem.transform.localPosition=Vector3.zero;
			buttonItem.transform.localScale=Vector3.one;
			buttonItem.name="00"+i;
			IconSubTask main=buttonItem.GetComponent<IconSubTask>();
			main.mainIcon.spriteName=vo.iconType;

			((IconSubTask)buttonItem.GetComponent<IconSubTask>()).data=new MissionRecord(_missions,_missions[i],_chapterMission);
			if(vo.starValue<=0)
			{
				foreach(UISprite star in main.stars)
				{
					star.spriteName="icon_star_bg";
				}
			}else{
				int starIndex=vo.starValue-1;
				for(int j=0;j<main.stars.Length;j++)
				{
					if(j<=starIndex)
					{
						main.stars[j].spriteName="icon_star_fg";
					}else
					{
						main.stars[j].spriteName="icon_star_bg";
					}
				}
			}

			NGUITools.SetActive(buttonItem,true);
			// Only open missions keep their collider, so locked buttons receive no clicks.
			buttonItem.GetComponent<BoxCollider>().enabled=vo.visible;
		}
		UIGrid grid=container.GetComponent<UIGrid>();
		// Asks the UIGrid to lay out the new children again.
		grid.repositionNow=true;
	}

	void InitContent(){
	}
}
/// <summary>
/// View data for one button, built by setMission and read by CreateButton.
/// </summary>
public class taskVO
{
	public string iconType;
	public int starValue;
	public bool visible;
}
