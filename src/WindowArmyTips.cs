/*
 * Fills a tooltip for one army and refreshes it once per second while the window is open. begin
 * registers a 1000 ms timer whose callback runs update, and OnDestroy removes that timer. Setting
 * the army property also refreshes the tooltip at once. update shows either the garrison state or
 * the march progress, then one slot for each soldier sid and count.
 */
using UnityEngine;

public class WindowArmyTips : NGUI_windowBase, TimerListener
{
	
	Army _army;
	public UILabel[] labels;
	public UISlider slider;
	
	public UILabel[] nameLabels;
	public UILabel[] numLabels;
	public UISprite[] iconSprites;
	public UISprite[] iconbgs;
	
	TimerEvent _timerEvent;
	/// <summary>
	/// Translation keys indexed by soldier type minus one, so types 1 to 4 map to these four
	/// entries.
	/// </summary>
	string[] _typeStrings = new string[]{"WindowBattleBu", "WindowBattleQi", "WindowBattleGong", "WindowBattleGuard"};
	
	public override void init()
	{
		base.init();
	}
	
	protected override void begin()
	{
		base.begin();
		
		_timerEvent = new TimerEvent(this, "update", 1000L);
		TimerCenter.timerCenter.addEvent(_timerEvent);
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		TimerCenter.timerCenter.removeEvent(_timerEvent);
	}
	
	public void onTimer(TimerEvent timerEvent)
	{
		// Reacts only to its own timer event.
		if (timerEvent == _timerEvent)
			update();
	}
	
	public Army army {
        get { 
            return _army; 
        }
        // Setting a new army refreshes the labels at once instead of waiting for the next tick.
        set {
			_army = value;
			update();
		}
    }
	
	public override void update()
	{
		base.update();
		
		if (army != null)
		{
			labels[1].text = army.getTargetName() + "(" + army.getTargetX() + "," + army.getTargetY() + ")";
			
			if (_army.isGarrison())
			{
				if (army.castleFight())
				{
					labels[0].text = Translator.trans("window city battle fighting") + ":";
					
					// labels[2] onward are the progress rows, which are hidden during a castle
					// fight; labels[0] and labels[1] keep the state and the target.
					for (int i = 2; i < labels.Length; i++)
						labels[i].gameObject.SetActive(false);
					
					slider.gameObject.SetActive(false);
				}
				else
				{
					labels[0].text = Translator.trans("window army garrisoning") + ":";
					ResourceBases resourceBases = _army.getResourceBases();
					
					if (resourceBases != null)
					{
						for (int i = 2; i < labels.Length; i++)
							labels[i].gameObject.SetActive(true);
						
						slider.gameObject.SetActive(true);
						
						labels[2].text = Translator.trans("window army collecting") + ":";
						labels[3].text = DateKit.toString(army.getRestTime(TimeKit.getSecondTime()));
						
						// countPillagedResources runs before getPillagedResources is read, so the
						// amount reflects the current time. The array is indexed by the base's
						// resource type.
						army.countPillagedResources(resourceBases, TimeKit.getSecondTime());
						int[] pillagedResources = _army.getPillagedResources();
						
						int pillagedResourceAmount = pillagedResources[resourceBases.getType()];
						int maxOutput = army.getMaxOutput(resourceBases);
                        // The slider shows the collected share of the maximum; for example, 300 of
                        // 1200 gives 0.25.
                        slider.sliderValue = pillagedResourceAmount / (float)maxOutput;
						
						labels[5].text = StringKit.intToThousand(pillagedResourceAmount);
						labels[7].text = StringKit.intToThousand(maxOutput);
						
						// Maps the resource type to a label key; any other type leaves labels[9]
						// unchanged.
						switch (resourceBases.getType())
						{
						case 1:
							labels[9].text = "@money";
							break;
						case 3:
							labels[9].text = "@wood";
							break;
						case 2:
							labels[9].text = "@iron";
							break;
						case 5:
							labels[9].text = "@food";
							break;
						case 4:
							labels[9].text = "@leather";
							break;
						default:
							break;
						}
						
						
					}
					else
					{
						for (int i = 2; i < labels.Length; i++)
							labels[i].gameObject.SetActive(false);
						
						slider.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				// The march progress is 1 minus rest divided by total, with rest never below 0.
				// For example, start 100, arrival 160 and now 130 give rest 30 and progress 0.5;
				// after arrival it stays at 1.
				int totalTime = army.getArriveTime() - army.getStartTime();
				int restTime = army.getArriveTime() - TimeKit.getSecondTime();
				
				if (restTime < 0)
					restTime = 0;
				
				float pg = 1.0f - (restTime / (float)totalTime);
				
				// An army heading for the player's own manor coordinates is labelled as
				// retreating; any other target is labelled as marching.
				if (army.getTargetX() == Player.self.getManorBases().getX() 
					&& army.getTargetY() == Player.self.getManorBases().getY())
				{
					labels[2].text = Translator.trans("window army retreating") + ":";
				}
				else
					labels[2].text = Translator.trans("window army marching") + ":";
				
				slider.sliderValue = pg;
				labels[3].text = DateKit.toString(restTime);
				
				labels[2].gameObject.SetActive(true);
				labels[3].gameObject.SetActive(true);
				// While marching, labels[2] and labels[3] are the only progress rows shown.
				for (int i = 4; i < labels.Length; i++)
					labels[i].gameObject.SetActive(false);
				
				slider.gameObject.SetActive(true);
			}
			
			int[] soldierSids = army.getSoldierSids();
			int[] soldierNums = army.getSoldierNums();
			
			int count2 = soldierSids.Length;
			
			for (int i = 0; i < count2; i++)
			{
			    // Stops the whole update when there are more soldier entries than name labels.
			    // Nothing follows the loop, so returning here ends it just as a break would.
			    if (i >= nameLabels.Length || nameLabels[i] == null)
			    {
			        return;
			    }
				// A slot is shown only when both its sid and its count are nonzero; otherwise all
				// four of its widgets are hidden.
				if (soldierSids[i] != 0 && soldierNums[i] != 0)
				{
					nameLabels[i].gameObject.SetActive(true);
					numLabels[i].gameObject.SetActive(true);
					iconSprites[i].gameObject.SetActive(true);
					iconbgs[i].gameObject.SetActive(true);
					
					int sid = soldierSids[i];
					Soldier soldier = Soldier.factory.newSample(sid) as Soldier;
					
					// The name's colour index is the soldier's quality minus one.
					nameLabels[i].text = ColorKit.setLabelColor(Translator.trans(_typeStrings[soldier.getType() - 1]), soldier.getQuality() - 1);
					numLabels[i].text = StringKit.intToThousand(soldierNums[i]); 
					iconSprites[i].spriteName = soldier.getHeadStyle();
				}
				else
				{
					nameLabels[i].gameObject.SetActive(false);
					numLabels[i].gameObject.SetActive(false);
					iconSprites[i].gameObject.SetActive(false);
					iconbgs[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
