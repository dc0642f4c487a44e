/*
 * Refreshes one soldier entry every frame with its count, coloured name and head icon, and
 * alternates the background by pIndex.
 */
using UnityEngine;

public class windowReadyFight_zd_box : MonoBehaviour {
	public UILabel nameLabel;
	public UILabel numLabel;
	public UISprite bgSprite;
	public UISprite ico;
	public Soldier soldier;
	public int pIndex;
	public Army army;
	public int state;

	public void update(){
		if(soldier != null){
			// State 2 with a defend army shows the full count; otherwise only soldiers outside
			// army are counted.
			if(state == 2 && !Player.self.getManorBases().getDefendArmy().isNull()){
				numLabel.text = soldier.getNums().ToString();
			}
			else{
				numLabel.text = soldier.getNumsExceptArmy(army).ToString();
			}
			nameLabel.text = ColorKit.setLabelColor(soldier.getName(),soldier.getQuality() - 1);
			ico.spriteName = soldier.getHeadStyle();
			// Even indexes such as 0 and 2 use box_1; odd ones use box_2.
			if(pIndex%2 == 0){
				bgSprite.spriteName = "icon_bg_box_1";
			}
			else{
				bgSprite.spriteName = "icon_bg_box_2";
			}
		}
	}

	// Update is called once per frame
	public void Update () {
		update();
	}
}
