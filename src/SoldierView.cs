/*
 * Plays one unit's skeletal animation and runs its attack. setStyle picks the attack type and
 * heights from the style name, and wait, attack and move switch _state and play clip 0 for idle or
 * moving and clip 1 for attacking. An attack adjusts the target points, then either spawns the hit
 * effect after 0.7 seconds for remote and medium types or hands off to SoldierManager for short
 * types. MoveTarPos, animationUpdate and the reset methods move the parent group and return it to
 * its starting position. Once setDead is called, Update fades the mesh out and then asks the group
 * to destroy this view.
 */
using UnityEngine;
using System.Collections;

public class SoldierView : MonoBehaviour {

	public const int STATE_WAIT = 0;
	public const int STATE_ATTACK = 1;
	public const int STATE_MOVE = 2;
	
	public const int RMOTE_ATTACK = 0; //远程攻击
	public const int SHORT_ATTACK = 1; //近战攻击
	public const int MEDIUM_ATTACK = 2; //中距离攻击
	//子弹起始位置
	private const int BULLET_START_X = 100;
	
	//精灵攻击角度
	private const int ELF_ATTACK_HEIGHT = 15;
	//法师攻击角度
	private const int MAGIC_ATTACK_HEIGHT = 25;
	//战士攻击角度
	private const int SOLDIER_ATTACK_HEIGHT = 25;
	
	//精灵子弹出屏哈度
	private const int ELF_BULLET_HEIGHT = 45;
	//法师子弹出屏高度
	private const int MAGIC_BULLET_HEIGHT = 75;
	//战士子弹出屏高度
	private const int SOLDIER_BULLET_HEIGHT = 75;
	
	private string namePrefix;
	private ChangeListener _listener;
	private int _direct;
	private int _state=STATE_WAIT;
	
	//N人形式的NPC
	public static float NPC_COLOR_R = 0.5f;
	public static float NPC_COLOR_G = 0.5f;
	public static float NPC_COLOR_B = 0.5f;
	
	private UISpriteAnimation _animation;
	string _style=string.Empty;
	private bool isDead=false;
	private SceneBattleSoldierGroup _soldierGroup;
	public bool isBoss = false;
	public SmoothMoves.BoneAnimation soldierAnimation;
	public GameObject particalObj;
	
	private Vector3[] targetPositions;
	private int attackType;
	
	private Vector3 initPos;
	private Quaternion initRotation;
	
	int _quality;
	
	int bulletHeight;
	int attackHeight;
	
	void Awake()
	{
		setDirect(0);
	}
	
	void Start () {
		// The parent group's position, saved so that ResetInitPos can return the group after an
		// attack moves it.
		initPos = transform.parent.localPosition;
		initRotation = transform.localRotation;
		float height = SceneBattleDef.LOCATION_BATTLE[0] + (SceneBattleDef.LOCATION_BATTLE[2] - SceneBattleDef.LOCATION_BATTLE_WAITING[0]) * 0.5f;
	}
	
	/**
	* 士兵分组
	* **/
	public SceneBattleSoldierGroup SoldierGroup {
		get {
			return this._soldierGroup;
		}
		set {
			_soldierGroup = value;
		}
	}
	public void setDirect(int direct){
		_direct=direct;
	}
	
	public void setState(int state){
		_state=state;
	}
	/**
	 * only for 敌人
	 * */
	public void setDead(){
		isDead=true;
	}
	
	public void action(){
		// In wait, clip 0 restarts only when nothing is playing. In attack, clip 1 plays at double
		// speed.
		if(_state==STATE_WAIT){
			if(!soldierAnimation.isPlaying)
	    		soldierAnimation.Play(0);
	    }else if(_state==STATE_ATTACK){
			//攻击前摇摆动画
			
			soldierAnimation[1].speed = 2.0f;
			soldierAnimation.Play(1);
			
		}else if(_state==STATE_MOVE){
			//移动动画
		}
	}
	
	public void action(float speed){
		if(_state==STATE_WAIT){
			if(!soldierAnimation.isPlaying)
	    		soldierAnimation.Play(0);
	    }else if(_state==STATE_ATTACK){
			//攻击前摇摆动画
			
			soldierAnimation[1].speed = speed;
			soldierAnimation.Play(1);
			
		}else if(_state==STATE_MOVE){
			soldierAnimation.Play(0);
		}
	}
	
	public void Update () {
	    // Keeps the idle clip looping by restarting it whenever it stops in the wait state.
	    if(!soldierAnimation.isPlaying && _state == 0){
	    	soldierAnimation.Play(0);
		}
		
		if(isDead){
			// Alpha drops by 0.05 per frame, so a fully opaque unit fades out in about 20 frames
			// before the group destroys it.
			if(soldierAnimation != null && soldierAnimation.mMeshColor.a > 0){
				soldierAnimation.SetMeshColor(new Color(soldierAnimation.mMeshColor.r,soldierAnimation.mMeshColor.g,soldierAnimation.mMeshColor.b,soldierAnimation.mMeshColor.a - 0.05f));
			}else{
				_soldierGroup.removeSoldier(this);
			}
		}
	}
	
	public void wait(){
		// Switches to wait only when no clip is playing, so an attack clip in progress is not cut
		// short.
		if(!soldierAnimation.isPlaying){
			setState(STATE_WAIT);
			action();
		}
	}
	
	public void attack(bool isAttackEffect, Vector3[] targetpos){
		// For example a target at x 300 becomes 200, and one at -300 becomes -200.
		targetPositions = new Vector3[targetpos.Length];
		for(int i = 0; i < targetpos.Length; i++){
			if(targetpos[i].x > 0 ){
				targetPositions[i] = new Vector3(targetpos[i].x-BULLET_START_X,targetpos[i].y,targetpos[i].z);
			}else{
				targetPositions[i] = new Vector3(targetpos[i].x+BULLET_START_X,targetpos[i].y,targetpos[i].z);
			}
		}
		
		setState(STATE_ATTACK);
		// A style that setStyle does not match leaves attackType at 0, the remote type.
		if(attackType == RMOTE_ATTACK) {
			action();
			StartCoroutine(InstantiateBullet(0.7f));
		} else if(attackType == MEDIUM_ATTACK) {
			action();
			StartCoroutine(InstantiateBullet(0.7f));
		} else if(attackType == SHORT_ATTACK) {
			// Short attacks pass the targets before getAttackPositions shifts them. Remote and
			// medium attacks fire after 0.7 seconds and so see the shifted points.
			SoldierManager.Instance.attackEffect(_style, gameObject, targetPositions[0], targetPositions);
		}
		getAttackPositions();
	}
	
	public void move(){
		setState(STATE_MOVE);
		action();
	}
	
	public void MoveTarPos() {
		// Jumps the whole group to the first adjusted target.
		transform.parent.localPosition = targetPositions[0];
	}
	
	public void ResetInitPos() {
		transform.parent.localPosition = initPos;
		wait();
	}
	
	public void ResetInitRot() {
		transform.localRotation = initRotation;
	}
	
	public void setStyle(string style,Color color,int quality){
		_style=style;
		_quality = quality;
		this.soldierAnimation.SetMeshColor (color);
		
		if(_style == "Soldier") {
			attackType = SHORT_ATTACK;
			bulletHeight = SOLDIER_BULLET_HEIGHT;
			attackHeight = SOLDIER_ATTACK_HEIGHT;
		} else if(_style =="Magician") {
			attackType = RMOTE_ATTACK;
			bulletHeight = MAGIC_BULLET_HEIGHT;
			attackHeight = MAGIC_ATTACK_HEIGHT;
		} else if (_style == "Archer") {
			attackType = MEDIUM_ATTACK;
			bulletHeight = ELF_BULLET_HEIGHT;
			attackHeight = ELF_ATTACK_HEIGHT;
		} else if (_style == "Guardian") {
			attackType = SHORT_ATTACK;
			bulletHeight = SOLDIER_BULLET_HEIGHT;
			attackHeight = SOLDIER_ATTACK_HEIGHT;
		}
	}
	
	//延时动画
	public IEnumerator animationPlay(float time){
		yield return new WaitForSeconds(time);
		// State 1 is STATE_ATTACK, so the attack clip plays at speed 4.8.
		this._state=1;
		action(4.8f);
	}
	
	public IEnumerator animationStart(){
		yield return new WaitForSeconds(0.4f);
		action();
	}
	
	public void animationUpdate(Vector2 position){
		// z comes from this view's own local position, not the parent's.
		transform.parent.localPosition = new Vector3(position.x,position.y,transform.localPosition.z);
	}
	
	public void animationOver(int i){
		instanceFireSoldier(i);
		ResetInitPos();
	}
	
	public void animationEnd(){
		ResetInitPos();
		
		// When a particle object is assigned it is only hidden, and no hit effect is spawned.
		if(particalObj != null){
			particalObj.SetActive(false);
		}else{
			instanceFire();
		}
	}
	
	public void rotationEnd(){
		action();
		ResetInitRot();
	}
	
	public void instanceFire() {
		// All four styles spawn the same kind of hit effect under the group's parent. Other styles
		// spawn nothing.
		if (_style == "Soldier") {
			BattleSoldierManager.Instance.SwardAttaceEffect(targetPositions, transform.parent.parent, _style,_quality);
		} else if (_style == "Guardian") {
			BattleSoldierManager.Instance.SwardAttaceEffect(targetPositions, transform.parent.parent, _style,_quality);
		} else if (_style == "Archer") {
			BattleSoldierManager.Instance.SwardAttaceEffect(targetPositions, transform.parent.parent, _style,_quality);
		} else if (_style == "Magician") {
			BattleSoldierManager.Instance.SwardAttaceEffect(targetPositions, transform.parent.parent, _style,_quality);
		}
	}
	
	//实例化数组特效
	public void instanceFireSoldier(int i){
		// An out-of-range index is ignored. Otherwise one effect is spawned for target i alone.
		if(i >= targetPositions.Length)
			return;
		Vector3[] arrPos = new Vector3[1];
		arrPos[0] = targetPositions[i];
		BattleSoldierManager.Instance.SwardAttaceEffect(arrPos,transform.parent.parent,_style,_quality);
	}
	
	private void getAttackPositions(){
		for(int i = 0; i < targetPositions.Length; i++){
			// The side comes from the group's starting x. For example a unit with negative x and a
			// target already at 200 ends at x 110, y raised by attackHeight, z -500.
			if(initPos.x < 0){
				targetPositions[i] = new Vector3(targetPositions[i].x - 90,targetPositions[i].y + attackHeight,-500);
			}else{
				targetPositions[i] = new Vector3(targetPositions[i].x + 90,targetPositions[i].y + attackHeight,-500);
			}
		}
	}

	public IEnumerator InstantiateBullet(float time){
		yield return new WaitForSeconds(time);
		wait();
		instanceFire();
	}
	
	public void setListener(ChangeListener listener){
		_listener=listener;
	}
	public void destroy(){
	}
}
