/*
 * Fills a mission detail panel from the mission assigned through the mission property, which must
 * be set before update runs because update reads it without a null check. update clears the award
 * grid and rebuilds it from the mission's award sample: one cell per positive resource amount, one
 * per normal prop and per normal effect, and one placeholder cell whenever random props or random
 * effects exist. It then shows the combat value and, when the player has a record for this
 * mission, sets the three star sprites. init registers the window as a scene listener, so change
 * receives event 3026; that event hides and closes this window and opens the army window in state
 * 1.
 */
using UnityEngine;

public class WindowMissionInfo : NGUI_windowBase {
	public const int CELL_HEIGHT = 100;
	public const int BACKGROUND1_HEIGHT = 560;
	public const int BACKGROUND2_HEIGHT = 346;
	public const int BUTTON_Y = -189;

	public UILabel fightLabel;
	public UILabel nameLabel;
	public UILabel descriptionLabel;

	int _starLevel = 0;
	public UITable startContainer;
	private Mission _mission;
	private int _star;
	/// <summary>
	/// Read by index 0 to 2 in update, so at least three sprites must be assigned.
	/// </summary>
	public UISprite[] stars;
	public GameObject awardContainer;
	public GameObject backGround1;
	public GameObject attackButton;


	public WindowMissionInfo() {
		
	}

	#region Unity methods
	public override void init () { 
		base.init ();

		SceneManager.instance.getScene().addListener(this);
	}
	#endregion

	#region self methods


	/// <summary>
	/// A null object is ignored; otherwise the object is re-centred in x and y, keeping its z, and
	/// the scale tween plays from there.
	/// </summary>
	public void playScale( GameObject obj ){
		if( obj == null ) {
			return ;
		}

		if (obj.GetComponent<TweenPosition>() != null) {
			// Removed immediately rather than with Destroy, so a leftover position tween cannot
			// move the object off centre during the scale tween.
			Object.DestroyImmediate(obj.GetComponent<TweenPosition>());
		}

		obj.transform.localPosition = new Vector3(0, 0, obj.transform.localPosition.z );

		WindowManager.PlayTweenScale( obj );
	} 

	public Mission mission{ 
		get { return _mission;}
		set { _mission = value;}
	}

	#endregion

	#region override
	public override void change( object source, int type ) {
		if( type == 3026 ) {
			gameObject.SetActive( false );
			WindowManager.closeWindow( name, true );
			
			// Uses the as cast, so the result is used as windowReadyFight; state 1 makes its
			// action button attack the current mission.
			windowReadyFight window = WindowManager.openWindow("WindowArmy", WindowManager.getWindow("WindowSubTask")) as windowReadyFight;
			window.setState(1);
			NGUIPosition.ContinueGuide(new int[]{13});
		}
	}

	public override void update( ) {
		base.update();
		int size = 0;

		// Old cells are removed before new ones are added, so repeated update calls do not pile up
		// cells; repositionNow asks the grid to lay the new cells out again.
		TransformKit.destroyImmediateChilds( awardContainer.transform );
		awardContainer.GetComponent<UIGrid>().repositionNow = true;

		nameLabel.text = mission.getName();
		descriptionLabel.text = mission.Description;  

		// Null when the player has no record for this mission; the star sprites are then left as
		// they were.
		MissionInfo missionInfo = Player.self.getMissionInfo( _mission.getSid() );

		Award award = Award.factory.getSample( mission.getAwardSid() ) as Award;

		int iconNumber=0;

		int money = award.getMoney();
		int exp = award.getExp();

		int food =award.getFood();
		int iron =award.getIron();
		int ginger = award.getGinger();
		int leather =award.getLeather();
		int wood =award.getWood();
		int renownExp = award.getRenownExp();

		// Each resource adds a cell only when its amount is above zero, so zero or negative
		// amounts show nothing.
		if( exp >0 )
		{
			iconNumber++;
			addGrid("icon_exp" , exp );
		}
		if (renownExp > 0)
		{
			iconNumber++;
			addGrid ("icon_renown", renownExp);
		}
		if( money > 0)
		{
			iconNumber++;
			addGrid("icon_money" , money );
		}
		if( food >0 )
		{
			iconNumber++;
			addGrid("icon_food" , food );		//兵粮
		}
		if( iron >0 )
		{
			iconNumber++;
			addGrid("icon_iron" , iron );
		}
		if( ginger >0 )
		{
			iconNumber++;
			addGrid("icon_vigor" , ginger );
		}
		if( leather >0 )
		{
			iconNumber++;
			addGrid("icon_leather" , leather );
		}
		if( wood >0 )
		{
			iconNumber++;
			addGrid("icon_wood" , wood );
		}
	    Prop []property= award.getNormalProps();
		if( property != null ) {
		    for( int  i = 0; i < property.Length; i++ ) {
				iconNumber++;
			    addGrid( property[i] , property[i].getNums() );
		    }
		}


		// Any non-null random prop array adds exactly one cell with amount 1, whatever its length,
		// including an empty array.
		property = award.getRandomProps();
		
		if (property != null )
		{
			iconNumber ++;
			addGrid("icon_prop_random", 1);
		}
		
		ChangeAttributeEffect[] effects;
		
		effects = award.getNormalEffects();
		if( effects != null ) {
		    for( int i = 0; i < effects.Length; i++ ) {
				iconNumber ++;
			    addGrid( effects[i].getStyle(), 1);
		    }
		}
		
		// Random effects are shown the same way, as a single cell with amount 1 using the money
		// icon.
		effects = award.getRandomEffects();
		if (effects != null)
		{
			iconNumber ++;
			addGrid("icon_money", 1);
		}
		
		//截取时要尽量采用向上取值，不然会少截，推荐math.ceil
		float number=(Mathf.Ceil(iconNumber/3f)-1);
		number = number >0 ? number : 0; 



		fightLabel.text = mission.getComatValue().ToString();

		if( missionInfo != null ) {
			_starLevel = missionInfo.getStarLevel();
			
			// Star i gets sprite "38" when i is at or above the star level, so level 0 gives
			// no star sprite "37".
			for( int i = 0; i < 3; i++ ) {
				if( _starLevel <= i ) {
					stars[i].spriteName = "38";
				} else {
					stars[i].spriteName = "37";
				}
			}
		}
	}

	/// <summary>
	/// Builds one award cell from the prefab, sets its icon sprite and its amount with thousands
	/// formatting, and names it with the amount zero-padded to six digits, for example 1500 gives
	/// "001500".
	/// </summary>
	private void addGrid( string spriteName , int amount ) {
		GameObject go = ResourceManager.instance.creatGameObject( "scenes/SceneMission/GridAward" );
		go.GetComponent<GridAward>().icon.spriteName = spriteName;
		go.GetComponent<GridAward>().amount.text= StringKit.intToThousand( amount );
		go.transform.parent = awardContainer.transform;
		go.name = amount.ToString("D6");
		go.transform.localPosition = new Vector3( 0, 0 ,  -10 );
		// Assigning transform.parent keeps the world scale, so the local scale is reset to one
		// after parenting.
		go.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Same as the sprite overload, except that the prop is handed to the icon's IconGrid, which
	/// then draws the icon.
	/// </summary>
	private void addGrid( Prop prop , int amount ) {

		Log.debug ("2:"+prop.getName ()+","+ amount);
		GameObject go = ResourceManager.instance.creatGameObject( "scenes/SceneMission/GridAward" );
		go.GetComponent<GridAward>().icon.GetComponent<IconGrid>().prop = prop;
		go.GetComponent<GridAward>().amount.text= StringKit.intToThousand( amount );
		go.name = amount.ToString("D6");
		go.transform.parent = awardContainer.transform;
		go.transform.localPosition = new Vector3( 0, 0 ,  -10 );
		go.transform.localScale = Vector3.one;
	}
	#endregion
}
