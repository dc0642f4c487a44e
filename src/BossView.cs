/*
 * Animates one soldier or boss sprite. A direction index and a state index build the sprite
 * animation's name prefix. For a boss, attack shakes the object and asks the parent
 * SceneBattleSoldierGroup to spawn the attack effect. After death, Update fades bossTexture and
 * then asks the group to remove this view. Awake starts every view facing direction 0 in the wait
 * state.
 */
using UnityEngine;

public class BossView : MonoBehaviour {
	public UISprite sprite;
	public UISprite bossTexture;
	public const int STATE_WAIT = 0;		//可以进行下一波攻击
	public const int STATE_ATTACK = 1;		//正在播放攻击动画
	public const int STATE_MOVE = 2;			//正在播放位移动画

	public static float NPC_COLOR_R = 0.5f;
	public static float NPC_COLOR_G = 0.5f;
	public static float NPC_COLOR_B = 0.5f;

	/// <summary>
	/// Indexed by _direct and _state; the STATE_ constants 0-2 map to STATE_KEY in order.
	/// </summary>
	private string[] DIRECT_KEY = {"down", "up"};
	private string[] STATE_KEY = {"daiji", "gongji", "pao"};
	private string namePrefix;

	private ChangeListener _listener;
	private int _direct = 0;
	private int _state = 0;

	private UISpriteAnimation _animation;
	private string _style = string.Empty;
	private bool isDead = false;

	private SceneBattleSoldierGroup _soldierGroup;

	public bool isBoss = false;
	public Animation idleAni;

	private float bossAttackTime = 0.3f;
	private float boosScaleTime = 0.3f;

	void Awake () {
		setDirect (0);
		wait ();
	}

	public string Style {
		get {
			return _style;
		}
		set {
			// Only these three values are applied: they set the sprite, turn the object 180
			// degrees on Y and set flag. Any other value is ignored. The getter returns _style,
			// which setStyle sets and this setter does not.
			if (value == "long1"||value == "long2"||value == "long3") {
				sprite.spriteName = value;
				transform.eulerAngles = new Vector3(0,180,0);
				flag = true;
			}else {
				return;
			}
		}
	}

	public SceneBattleSoldierGroup SoldierGroup {
		get {return _soldierGroup;}
		set {_soldierGroup = value;}
	}

	public void setDirect (int direct) {
		_direct = direct;
	}

	public void setState (int state) {
		_state = state;
	}

	public void setDead () {
		isDead = true;
	}

	public void action () {
		if (_direct > -1 && _state > -1) {
			// For example, state 1 with direction 0 gives "gongji_down_". A negative index skips
			// the change.
			namePrefix = STATE_KEY[_state] + "_" + DIRECT_KEY[_direct] + "_";
			getAnimation().namePrefix = namePrefix;
			getAnimation().Reset();			
		}
	}

	public void Update() {
		// A boss stays in the attack state for a single frame, then returns to wait.
		if (isBoss && _state == BossView.STATE_ATTACK) {
			setState(BossView.STATE_WAIT);
		}

		if (isDead && isBoss) {
			// The alpha falls by 0.05 each frame, so it goes from 1 to 0 in about 20 frames. After
			// that, SoldierGroup must already be set, because it is asked to remove this view.
			if (bossTexture.alpha > 0) {
				//boss消失
				bossTexture.alpha -= 0.05f;
			}else {
				//移除
				_soldierGroup.removeBoss(this);
			}
		}
	}

	public void wait () {
		setState (BossView.STATE_WAIT);
		if(isBoss&&this.gameObject!=null){
			idleAni.enabled = true;
			idleAni.Play("scale_a");
		}
	}

	//播 放攻击动画
	public void attack (bool isAttackEffect ,Vector3[] tarpos) {
		if(isBoss){
			setState (BossView.STATE_ATTACK);
			if(this.gameObject!=null){
				iTween.ShakePosition(gameObject,new Vector3(0.3f,0.3f,0),bossAttackTime);
				// Without flag, the effect is aimed at tarpos. With flag, the parameterless effect
				// is used. Both calls need a SceneBattleSoldierGroup on the parent.
				if(!flag){
					transform.parent.GetComponent<SceneBattleSoldierGroup>().InstanteAttackEffect(tarpos);
				}else if(isAttackEffect||flag){
					transform.parent.GetComponent<SceneBattleSoldierGroup>().InstanteAttackEffect();
				}
			}
		}

	}
	bool flag;
	public void setAttackEffect(bool flag){
		this.flag = flag;
	}

	//移动动画
	public void move () {
		if(isBoss){
			setState (BossView.STATE_MOVE);
			if(this.gameObject!=null){
				idleAni.enabled = true;
				idleAni.Play("scale_a");
			}
		}
	}

	private UISpriteAnimation getAnimation () {
		if (_animation == null) {
			// Looked up once and then cached.
			_animation = this.GetComponent<UISpriteAnimation>();
		}
		return _animation;
	}

	public void setStyle (string style, Color color) {
		_style = style;
		// The atlas path is the soldier folder plus the style name. The colour tints this view's
		// own UISprite.
		UIAtlas atlas = ResourceManager.instance.getUIAtlas("scenes/SceneBattle/soldier/" + style);
		this.GetComponent<UISprite>().atlas = atlas;
		this.GetComponent<UISprite>().color = color;
	}

	public void setListener (ChangeListener listener) {
		_listener = listener;
	}

	public void destroy () {
	}
}
