/*
 * Hosts an arena window with three child panels, indexed 0, 1 and 2 and driven by
 * athleticsChallenge, athleticsRank and athleticsManoe. init registers the window and its panels
 * as scene listeners, and destroy unregisters them. On opening it shows panel 2 when the player's
 * arena ranking is zero or below, otherwise panel 0. Tab clicks arrive through change, which
 * refuses panels 0 and 1 until the player has a positive ranking.
 */
using UnityEngine;

public class WindowAthletics :NGUI_windowBase {

	/// <summary>
	/// These are static, so the build, its index and the open panel index are shared by every
	/// instance and outlive the window.
	/// </summary>
	public static Build mode = null;
	public static int fixedIndex;
    public static int functionIndex;

    public static bool isOpenBattleAthletics;

	// taps
	public NGUI_TapContentBase groupTaps;

	//子界面
	public GameObject[] childsObjs = new GameObject[3];
	public AthleticsChallenge athleticsChallenge;
	public AthleticsManoeuvering athleticsManoe;
	public AthleticsRecords athleticsRecord;
	public AthleticsRank athleticsRank;


	public override void init()
	{
		base.init();
		SceneManager.instance.getScene().addListener(this);
		SceneManager.instance.getScene().addListener(athleticsChallenge);
		SceneManager.instance.getScene().addListener(athleticsManoe);
		SceneManager.instance.getScene().addListener(athleticsRecord);
		SceneManager.instance.getScene().addListener(athleticsRank);

		// The panels get their back reference before setFunction runs their init.
		athleticsChallenge.window = this;
		athleticsRecord.window = this;
        athleticsRank.window = this;
        if (Player.self.getManorBases().getArenaInfo().getArenaRanking() <= 0)
        {
            setFunction(2);
        }
        else
        {
            setFunction(0);
        }
        SceneManagerLayer.Instance.setWindowUIOpen(base.name);
	}


    // 接收通知
	public override void change (object source, int type)
	{
		base.change (source, type);
		
		switch (type)
		{
		case 10009:
			// Choosing the panel already shown does nothing, so its init is not run again.
			if (NGUITools.GetActive(childsObjs[0]))
				return;
            
          if (Player.self.getManorBases().getArenaInfo().getArenaRanking() <= 0)
          {
              Tips.show("@WindowArena_False_changeWindow");
              return;
          }
            functionIndex = 0;
			SetChildsShow(0);
			athleticsChallenge.init();
			break;
		case 10010:
            if (NGUITools.GetActive(childsObjs[1]))
            {
                return;
            }
              
            if (Player.self.getManorBases().getArenaInfo().getArenaRanking() <= 0)
            {
              Tips.show("@WindowArena_False_changeWindow");
              return;
            }
            functionIndex = 1;
            SetChildsShow(1);
            athleticsRank.init();
			break;
		case 10008:
			if (NGUITools.GetActive(childsObjs[2]))
                return;
            functionIndex = 2;
			SetChildsShow(2);
			athleticsManoe.init();
			break;
		}
    }


    public void setFunction(int index)
    {
        // With no positive ranking the tab highlight is forced to tab 2, while the panel shown
        // still follows index.
        functionIndex = index;
        if (Player.self.getManorBases().getArenaInfo().getArenaRanking() > 0)
            groupTaps.changeTapPage(groupTaps.tapButtonList[index] as NGUI_buttonBase);
        else
            groupTaps.changeTapPage(groupTaps.tapButtonList[2] as NGUI_buttonBase);
        if (index == 0)
        {
            SetChildsShow(0);
            athleticsChallenge.init();
        }
        else if (index == 1)
        {
            SetChildsShow(1);
            athleticsRank.init();
        }
        else if (index == 2) 
        {
            SetChildsShow(2);
            athleticsManoe.init();
        }
        
    }




	public void SetChildsShow(int index)
	{
		// Activates only the child at index. Because at least one of the three is deactivated for
		// any index, the records panel is hidden on every call, and an index outside 0 to 2 hides
		// everything.
		for (int i=0;i<3;i++)
		{
			
			if (i == index)
			{
				childsObjs[i].SetActive(true);
				continue;
			}else
			{
				childsObjs[i].SetActive(false);
				athleticsRecord.gameObject.SetActive(false);
			}
			
		}
		
	}

	public override void destroy()
	{
		base.destroy();
		removeListener();
	}

	public void removeListener()
	{
		
		// The panels are removed before the window itself, the reverse of the order in init.
		SceneManager.instance.getScene().removeListener(athleticsChallenge);
		SceneManager.instance.getScene().removeListener(athleticsManoe);
		SceneManager.instance.getScene().removeListener(athleticsRecord);
		SceneManager.instance.getScene().removeListener(athleticsRank);
		SceneManager.instance.getScene().removeListener(this);
		
	}

	public void setMode(Build build){
		mode = build;
		fixedIndex = mode.getIndex();
	}
	
}
