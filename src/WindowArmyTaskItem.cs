/*
 * Row showing one army's status. A garrisoned army shows a city battle, resource collection with
 * progress, or a plain garrison; a moving army shows marching or returning home with a countdown.
 * setData binds the army to the three buttons and then calls update. update returns true only when
 * a moving army's remaining time has reached zero.
 */
using UnityEngine;

public class WindowArmyTaskItem : MonoBehaviour
{
		public UILabel timeLabel;
		public UISlider timeSlider;
		public UILabel descLabel;
		public UILabel stateLabel;
		public IconGrid armyGrid;
		private Army _army;
		public NGUI_buttonBase speedUpButton;
		public NGUI_buttonBase cancleButton;
		public NGUI_buttonBase helpButton;

		public void setData (Army army)
		{
		
				_army = army;

		
				speedUpButton.data = _army;
				cancleButton.data = _army;
				helpButton.data = _army;
		// A target equal to the player's manor coordinates means the army is heading home, so
		// cancel is hidden. update can change this again, since the garrison branch always shows
		// cancel.
		if (_army.getTargetX () == Player.self.getManorBases ().getX () && _army.getTargetY () == Player.self.getManorBases ().getY ()) {
			cancleButton.gameObject.SetActive(false);
			}else{
			cancleButton.gameObject.SetActive(true);
			}
				update ();
		}
	
		public bool update ()
		{
		
				if (_army != null) {
			
						if (_army.isGarrison ()) {
				speedUpButton.gameObject.SetActive (false);
				cancleButton.gameObject.SetActive (true);
								if (_army.castleFight()) {
									timeLabel.text = "@window city battle fighting";
								} else {
									ResourceBases bases = _army.getResourceBases ();
									if (bases != null) {
										stateLabel.gameObject.SetActive (true);
										stateLabel.text="@window army collecting";
										armyGrid.spriteName = bases.getStyle ();
										// Pillaged resources are recounted up to the current
										// second, then read at the base's resource type. The ratio
										// drives the slider, so 300 of 1200 gives 0.25, and
										// reaching the maximum switches to the collection-ended
										// state.
										_army.countPillagedResources (bases, TimeKit.getSecondTime ());
										int[] pillageResources = _army.getPillagedResources ();
										int pillageResource = pillageResources [bases.getType ()];
										int resourceMaxOutput = _army.getMaxOutput (bases);
										float sliderValue = (float)pillageResource / (float)resourceMaxOutput;
										if (pillageResource == resourceMaxOutput) {
											stateLabel.text = "@window army collectend";
											
											armyGrid.spriteName = "icon_technonlage_att";
										}
										timeSlider.sliderValue = sliderValue;
										timeLabel.text = Translator.trans ("window army resource has output") + StringKit.intToThousand (pillageResource) + "/" + StringKit.intToThousand (resourceMaxOutput);
									} else {
										stateLabel.gameObject.SetActive(false);
										timeLabel.text = "@window army garrisoning";
									}
								}
				descLabel.text = _army.getTargetName () + "(" + _army.getTargetX () + "," + _army.getTargetY () + ")";
				} else {
				speedUpButton.gameObject.SetActive (true);
				cancleButton.gameObject.SetActive (false);
								// The slider shows the elapsed fraction, with remaining time
								// clamped at 0. Start 100, arrive 160 and now 130 give 30 seconds
								// left and a slider of 0.5.
								int totalTime = _army.getArriveTime () - _army.getStartTime ();
								int currentTime = _army.getArriveTime () - TimeKit.getSecondTime ();
								currentTime = currentTime >= 0 ? currentTime : 0;
								float sliderValue = 1 - (float)currentTime / (float)totalTime;
				 
								descLabel.text = _army.getTargetName () + "(" + _army.getTargetX () + "," + _army.getTargetY () + ")";
				
				
								if (_army.getTargetX () == Player.self.getManorBases ().getX () && _army.getTargetY () == Player.self.getManorBases ().getY ()) {
										stateLabel.text = Translator.trans ("window army retreating");
						armyGrid.spriteName = "icon_self_back";
								} else {
						armyGrid.spriteName = "icon_self_attack";
						stateLabel.text = Translator.trans ("window army marching");
								}
								timeSlider.sliderValue = sliderValue;
								timeLabel.text = DateKit.toString (currentTime);
				stateLabel.gameObject.SetActive(true);
				// Returns true once the army has arrived, so the caller can react to it.
				return currentTime == 0;
						}
				}
		return false;
	}
}
