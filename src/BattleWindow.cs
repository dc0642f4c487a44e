/*
 * Drives the battle HUD for twelve slots, with slots 0-5 on the left and 6-11 on the right. init
 * registers the window as a scene listener. setFightScene fills the type labels, the angle icons
 * and the player names, and returns each slot's quality. The change overloads then receive
 * numbered events: type 3 stores one slot's hp and refreshes that slot's soldier count and both
 * sides' bars, type 1 goes to SetPos, and type 5 sets the round label. The full-hp baselines are
 * captured from the hp events themselves, at fixed positions in the event count.
 */
using UnityEngine;

public class BattleWindow :NGUI_windowBase {
	public UILabel roundLabel;
	public UILabel[] typeLabels;
	public UILabel[] lifeLabels;
	public GameObject[] lifePos;
	
	public UISlider myProgressBar;
	public UISlider youProgressBar;
	
	public UILabel myAllLifesLabel;
	public UILabel youAllLifesLabel;
	
	/// <summary>
	/// Counts type 3 events since clear. At count 5 (the sixth event) the left total is captured,
	/// and at count 11 (the twelfth) the right total.
	/// </summary>
	private int _cmdNum;
	public IconGrid[] leftAngles;
	public IconGrid[] rightAngles;
	public UILabel[] leftAnglesNames;
	public UILabel[] rightAnglesNames;
	public UILabel leftPlayerName;
	public UILabel rightPlayerName;
	private FightScene _fightScene;
	
	/// <summary>
	/// Latest hp for each slot, indexed like the slots: 0-5 left, 6-11 right.
	/// </summary>
	private long[] _hps = new long[12];
	private long _leftBlood;
	private long _rightBlood;
	private long _leftAllBlood;
	private long _rightAllBlood;
	private long allLongBlood;
	
	public enum Type {
		QI,		//将领类型
		GONG,
		Bu,
	}
	
	//初始化相关数据
	public void setFightScene (FightScene fighterScene, out int[] qualitys) {
		_fightScene = fighterScene;
		qualitys = new int[12];
		
		for (int i = 0 ; i < 6 ; i ++) {
			Fighter f = _fightScene.getLeftFighterContainer().getFighter(i);
			if (f != null) {
				ChangeType(i, f.getType(),f.getQuality());
				qualitys[i] = f.getQuality();
			}
			else {
				qualitys[i] = -1;
			}
		}
		
		for (int i = 0 ; i < 6 ; i ++) {
			Fighter f = _fightScene.getRightFighterContainer().getFighter(i);
			if (f != null) {
				ChangeType(i + 6, f.getType(),f.getQuality());
				qualitys[i + 6] = f.getQuality();
			}
			else {
				qualitys[i + 6] = -1;
			}
		}
		
		for(int i = 0;i < _fightScene.getLeftAngles().Length;i ++)
		{
			if(_fightScene.getLeftAngles()[i]!=0)
			{
				Angle angle = Angle.factory.getSample(_fightScene.getLeftAngles()[i]) as Angle;
				leftAngles[i].angle = angle;
				// The label key ends in the angle level; level 3 gives "window battle angle
				// level3", coloured by the angle's quality.
				leftAnglesNames[i].text = ColorKit.setLabelColor(Translator.trans("window battle angle level" + angle.getLevel()),angle.getQuality());
			}
			else
			{
				leftAngles[i].gameObject.SetActive(false);
				leftAnglesNames[i].gameObject.SetActive(false);
			}
		}
		// Hides the slots past the scene's count; with 2 angles, slots 2, 3 and 4 are hidden.
		for(int i = _fightScene.getLeftAngles().Length;i < 5;i ++)
		{
			leftAngles[i].gameObject.SetActive(false);
			leftAnglesNames[i].gameObject.SetActive(false);
		}
		for(int i = 0;i < _fightScene.getRightAngles().Length;i ++)
		{
			if(_fightScene.getRightAngles()[i]!=0)
			{
				Angle angle = Angle.factory.getSample(_fightScene.getRightAngles()[i]) as Angle;
				rightAngles[i].angle = angle;
				rightAnglesNames[i].text = ColorKit.setLabelColor(Translator.trans("window battle angle level" + angle.getLevel()),angle.getQuality());
			}
			else
			{
				rightAngles[i].gameObject.SetActive(false);
				rightAnglesNames[i].gameObject.SetActive(false);
			}
		}
		for(int i = _fightScene.getRightAngles().Length;i < 5;i ++)
		{
			rightAngles[i].gameObject.SetActive(false);
			rightAnglesNames[i].gameObject.SetActive(false);
		}
		
		leftPlayerName.text = _fightScene.getAttackName();
		rightPlayerName.text = _fightScene.getDefenseName();
	}
	
	public override void init() {
		base.init ();
		SceneManager.instance.getScene().addListener(this);
		clear();
	}
	
	/// <summary>
	/// Resets the counter, the totals, the labels and the bars to full. _hps and isInitPos are left
	/// as they are.
	/// </summary>
	public void clear() {
		_cmdNum = 0;
		_leftAllBlood = 0;
		_rightAllBlood = 0;
		roundLabel.text = "0";
		foreach (UILabel label in lifeLabels) {
			label.text = "0";
		}
		myProgressBar.sliderValue = 1;
		youProgressBar.sliderValue = 1;
	}
	
	/// <summary>
	/// The long-hp overload handles only type 3, and it starts refreshing the bars from the sixth
	/// event, while the int overload starts from the twelfth.
	/// </summary>
	public override void change(object source, int type, int v1, long v2, int v3) {
		base.change(source, type, v1, v2, v3);
		if(type == 3){
			_hps[v1] = v2;
			if (_cmdNum == 5) {
				_leftAllBlood = ArrayTotleCout (_hps, 0, 6);
			}else if (_cmdNum == 11) {	
				if (_fightScene.getType() == FightScene.BOSSBATTLE) {
					_rightAllBlood = ArrayTotleCout (_hps, 6, 6);
					Debug.Log ("_rightAllBlood = " + _rightAllBlood);
				} else {
					_rightAllBlood = ArrayTotleCout (_hps, 6, 6);
				}
			}
			
			if (_cmdNum >= 5) {
				_leftBlood = ArrayTotleCout (_hps, 0, 6);
				_rightBlood = ArrayTotleCout (_hps, 6, 6);
				
				// A total of zero or less becomes 1 so the division is never by zero. This
				// includes the right total before it is captured.
				_leftAllBlood = _leftAllBlood <= 0 ? 1 : _leftAllBlood;
				_rightAllBlood = _rightAllBlood <= 0 ? 1 : _rightAllBlood;
				
				myProgressBar.sliderValue = (float)_leftBlood / (float)_leftAllBlood;
				youProgressBar.sliderValue = (float)_rightBlood / (float)_rightAllBlood;
				
				myAllLifesLabel.text = _leftBlood + "/" + _leftAllBlood;
				youAllLifesLabel.text = _rightBlood + "/" + _rightAllBlood;
			}
			
			if(v2 <= 0){
				lifeLabels[v1].text = "0";
				// A dead slot is shrunk almost to nothing rather than deactivated, so a later
				// positive hp can restore it to full scale.
				lifePos[v1].transform.localScale = new Vector3(0.001f,0.001f,0.001f);
			}else {
				int soldierNum = 0;
				if (v1 == 6 && _fightScene.getType() == FightScene.BOSSBATTLE) {
					soldierNum = 1;
				}else {
					// v3 is the hp of one soldier, and the count rounds up: v2=250, v3=100 gives
					// 3. Slot 6 in a boss battle always shows 1.
					soldierNum = (int)Mathf.Ceil((float)v2 / (float)v3);
				}
				lifeLabels[v1].text = soldierNum.ToString();
				lifePos[v1].transform.localScale = Vector3.one;
			}
			_cmdNum ++;
			
		}
	}
	
	/// <summary>
	/// Sums length entries starting at start, for example (6,6) sums slots 6-11. A range that runs
	/// past the array returns -1.
	/// </summary>
	private long ArrayTotleCout (long[] arrays,int start,int length) {
		long totle = 0;
		if (start + length > arrays.Length) {
			totle = -1;
		}else {
			for (int i = start; i < start + length; i ++) {
				totle += arrays[i];
			}
		}
		return totle;
	}
	
	/// <summary>
	/// For type 3 this matches the long overload except for the bar start. Only this overload
	/// handles type 1 (SetPos) and type 5 (round number in v1).
	/// </summary>
	public override void change(object source, int type, int v1, int v2, int v3) {
		base.change(source, type, v1, v2, v3);
		if(type == 3){
			_hps[v1] = v2;
			
			if (_cmdNum == 5) {
				_leftAllBlood = ArrayTotleCout (_hps, 0, 6);
			}else if (_cmdNum == 11) {			//第2滴血开始
				_rightAllBlood = ArrayTotleCout (_hps, 6, 6);
			}
			
			if (_cmdNum >= 11) {		
				_leftBlood = ArrayTotleCout (_hps, 0, 6);
				_rightBlood = ArrayTotleCout (_hps, 6, 6);
				
				_leftAllBlood = _leftAllBlood <= 0 ? 1 : _leftAllBlood;
				_rightAllBlood = _rightAllBlood <= 0 ? 1 : _rightAllBlood;
				
				myProgressBar.sliderValue = (float)_leftBlood / (float)_leftAllBlood;
				youProgressBar.sliderValue = (float)_rightBlood / (float)_rightAllBlood;			
				
				myAllLifesLabel.text = _leftBlood + "/" + _leftAllBlood;
				youAllLifesLabel.text = _rightBlood + "/" + _rightAllBlood;
			}
			
			if(v2 <= 0){
				lifeLabels[v1].text = "0";
				lifePos[v1].transform.localScale = new Vector3(0.001f,0.001f,0.001f);
			}else {
				int soldierNum;
				
				if (v1 == 6 && _fightScene.getType() == FightScene.BOSSBATTLE) {
					soldierNum = 1;
				}else {
					soldierNum = (int)Mathf.Ceil((float)v2 / (float)v3);
				}
				
				lifeLabels[v1].text = soldierNum.ToString();
				lifePos[v1].transform.localScale = Vector3.one;
			}
			_cmdNum ++;
			
		}else if(type == 1){
				SetPos (v1,v2);	
		}else if(type == 5){
			roundLabel.text = v1.ToString();	
		}
	}
	
	/// <summary>
	/// type indexes powers from 1: 1 gives Bu, 2 Qi, 3 Gong and 4 Guard. The colour uses quality
	/// minus one. In a boss battle, slot 6 always gets the dragon key.
	/// </summary>
	public void ChangeType(int index,int type,int quality) {
		string[] powers = {"WindowBattleBu", "WindowBattleQi", "WindowBattleGong", "WindowBattleGuard", "WindowMagic_Dragon"};
		
		if (_fightScene.getType() == FightScene.BOSSBATTLE && index == 6) {				//是龙的类型
			typeLabels[index].text = ColorKit.setLabelColor(Translator.trans(powers[4]), quality - 1);
		}else {
			typeLabels[index].text = ColorKit.setLabelColor(Translator.trans(powers[type - 1]), quality - 1);
		}
	}
	
	private bool isInitPos = false;
	
	/// <summary>
	/// Only latches isInitPos once index 11 arrives; every later call returns at once.
	/// </summary>
	public void SetPos(int index,int i)	{
		if (isInitPos)
						return;
		if (index == 11) {
			isInitPos = true;
		}	
	}
}
