/*
 * Registers the window as a scene listener and fills it once on init, then opens the skill
 * description window when event 3001 arrives. update runs CheckEffect over five index ranges of
 * five, 0–4 through 20–24, each paired with slot 0 to 4.
 */
using UnityEngine;

public class WindowMissionUI : NGUI_windowBase {		
	public UISprite[] icons;			//天赋icon集合
	
	public WindowMissionUI() {
		
	}
	
	public override void init () {
		base.init();
		
		SceneManager.instance.getScene().addListener( this );

		update();
	}
	
	public override void change( object source, int type ) {
		if( type == 3001 ) {
			WindowSkillDesc window = WindowManager.openWindow("WindowSkillDesc") as WindowSkillDesc;
		}
	}
	
	public Vector2 getUpMenuBarRange() {
		// The band ends at the standard stage height and starts 200 units below it.
		return new Vector2( ConstantStage.STAGE_STANDARD_HEIGHT - 200, ConstantStage.STAGE_STANDARD_HEIGHT  );
	}
	
	public override void update( ) {
		base.update();
		
			CheckEffect(0,4,0);
			CheckEffect(5,9,1);
			CheckEffect(10,14,2);
			CheckEffect(15,19,3);
			CheckEffect(20,24,4);
	}
	
	private void CheckEffect(int firstInt , int overInt , int effectInt)
	{
		
	}
}
