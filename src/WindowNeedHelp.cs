/*
 * Window listing what a building's next level requires against what the manor holds. SetData
 * stores the building and calls initXBOX, which clears the table, fills the six-slot need and have
 * arrays from the building's level-up consume table and the manor's stocks, and then adds one row
 * for each nonzero requirement, with a tick and green or red text showing whether it is met.
 */
using UnityEngine;

public class WindowNeedHelp : NGUI_windowBase {
	
	public UITable content;
	/// <summary>
	/// Building whose upgrade needs are shown; SetData sets it before initXBOX reads it.
	/// </summary>
	private Build mode;
	
	
	/// <summary>
	/// need and have are parallel arrays by row: 0 office level, 1 money, 2 iron, 3 food, 4 wood, 5
	/// leather.
	/// </summary>
	[HideInInspector]
	public int[] need = new int[6];	
	
	[HideInInspector]
	public int[] have = new int[6];

	// Use this for initialization
	public override void init () {
		base.init ();
	}
	public void SetData(Build build){
		mode = build;
		initXBOX ();
	}
	public void initXBOX(){
		// Old rows are removed first, so a second call rebuilds the list instead of appending to
		// it.
		foreach (Transform child in content.transform) {
			Destroy (child.gameObject);				
		}
		ManorBases map = Player.self.getManorBases ();
		// At or above the max level no rows are added, which leaves the table empty.
		if(mode.getLevel() >= Player.MAX_LEVEL){
			return;	
		}
		// The row is chosen by the current level, so level 3 reads upConsume[3]. Column order
		// differs from slot order: slot 3 (food) takes column 5 and slot 4 (wood) takes column 3.
		int[][] upConsume =mode.getUpLevelConsumes();
		
		need[0] = mode.getLevel()+1;
		have[0] = map.getFunctionBuild(0).getLevel();
		
		need[1] = upConsume[mode.getLevel()][1];
		have[1] = map.getMoney();
		
		need[2] = upConsume[mode.getLevel()][2];
		have[2] = map.getIron();
		
		need[3] = upConsume[mode.getLevel()][5];
		have[3] = map.getFood();
		
		need[4] = upConsume[mode.getLevel()][3];
		have[4] = map.getWood();
		
		need[5] = upConsume[mode.getLevel()][4];
		have[5] = map.getLeather();
		
		// A hall has no office-level prerequisite; setting need[0] to zero makes the loop skip
		// that row.
		if(mode.getType() == Build.HALL){
			need[0] = 0;
		}
		for (int i = 0; i < 6; i++) {
			// Zero requirements are skipped, so only the resources actually needed get rows.
			if (need [i] != 0) {
				WindowBuildItem win = ResourceManager.instance.creatGameObject ("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem> ();
				win.transform.parent = content.transform;
				win.transform.localPosition = new Vector3 (0, 0, -10);
				win.transform.localScale = new Vector3 (1, 1, 1);
				win.gameObject.name = i.ToString ();	
				
				// A requirement counts as met when the holding covers it; need 500 with have 500
				// is met.
				bool have2more160 = (need[i]<=have[i]);
				if(!have2more160){
					win.okSprite.alpha = 0;	
				}else{
					win.okSprite.alpha = 1;						
				}
				
				if (i == 0) {
						win.kindLabel.text = Translator.trans ("office");
						win.needLabel.text = "LV." + need [i].ToString ();
						win.haveLabel.text = ColorKit.setLabelColor ("LV." + have [i].ToString (),have2more160 ?UILabelColor.green : UILabelColor.red);
						win.iconSprite.spriteName = "icon_ui_rank";
				}
				
				
				
				else if (i == 1) {
						win.kindLabel.text = Translator.trans ("money");
						win.needLabel.text = StringKit.intToThousand (need [i]);
						win.haveLabel.text =  ColorKit.setLabelColor (StringKit.intToThousand (have [i]),have2more160 ?UILabelColor.green : UILabelColor.red);
						win.iconSprite.spriteName = "icon_ui_money";
				
				} else if (i == 2) {
						win.kindLabel.text = Translator.trans ("iron");
						win.needLabel.text = StringKit.intToThousand (need [i]);
						win.haveLabel.text =  ColorKit.setLabelColor (StringKit.intToThousand (have [i]),have2more160 ?UILabelColor.green : UILabelColor.red);
						win.iconSprite.spriteName = "icon_ui_iron";
				
				} else if (i == 3) {
						win.kindLabel.text = Translator.trans ("food");
						win.needLabel.text = StringKit.intToThousand (need [i]);
						win.haveLabel.text =  ColorKit.setLabelColor (StringKit.intToThousand (have [i]),have2more160 ?UILabelColor.green : UILabelColor.red);
						win.iconSprite.spriteName = "icon_ui_food";
				} else if (i == 4) {
						win.kindLabel.text = Translator.trans ("wood");
						win.needLabel.text = StringKit.intToThousand (need [i]);
						win.haveLabel.text =  ColorKit.setLabelColor (StringKit.intToThousand (have [i]),have2more160 ?UILabelColor.green : UILabelColor.red);
						win.iconSprite.spriteName = "icon_ui_wood";
				} else if (i == 5) {
						win.kindLabel.text = Translator.trans ("leather");
						win.needLabel.text = StringKit.intToThousand (need [i]);
						win.haveLabel.text = ColorKit.setLabelColor (StringKit.intToThousand (have [i]),have2more160 ?UILabelColor.green : UILabelColor.red);
						win.iconSprite.spriteName = "icon_ui_leather";
				}
			}
		}		

		// Asks the UITable to lay out the newly added rows.
		content.repositionNow = true;		
	}
}
