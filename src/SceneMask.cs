/*
 * Slides a mask texture across the screen with iTween, running one callback as the slide starts
 * and another when it ends. SceneManager's callBack drives setTextureLocalPos, which scales the
 * object and stores the start, middle and end positions. start() then tweens the texture from the
 * start position to the end position. iTween reaches startProcess, updatePosition and the
 * completion method by their names as messages, so renaming any of them breaks the slide.
 */
using UnityEngine;

public class SceneMask : MonoBehaviour {

	private UIPanel _panel;
	private float _interval;
	private float _deltaAlpha;
	private float _targetAlpha;
	private int _count;
	private DoneFun _doneFun1;
	private DoneFun _doneFun2;
	private int _state ;

	public SwitchSceneEffect sceneEffect;
	public Transform texture;
	private Vector2 endPos;
	private Vector2 startPos;
	private Vector3 middlePos;
	private iTween.EaseType easeType = iTween.EaseType.linear;
	private float time = 0.25f;
	private float panelalpha;
	private Quaternion initQuan = new Quaternion(90,0,0,0);

	void Awake(){ 
			_panel = GetComponent<UIPanel>();
			// Until this callback fires, startPos and endPos stay at zero, so start() would tween
			// between two zero vectors.
			SceneManager.instance.callBack += setTextureLocalPos; 
			transform.localPosition = Vector3.one;
	} 

	private void setTextureLocalPos(float localx){  
		transform.localScale = new Vector3(SceneManager.instance.scale_x,SceneManager.instance.scale_y,transform.localScale.z);
		// The texture centre sits half of localScale.x to the right of localx. With a width of 800
		// and localx 100, x becomes 500, so endPos is -500, its mirror across the origin.
		texture.localPosition = new Vector3(texture.localScale.x / 2  +localx,texture.localPosition.y,texture.localPosition.z);
		// Despite its name this is an x position: the current x moved left by (MAP_GLASS_WIDTH +
		// 400) times scale_x. middleEnd uses it as the start of a second leg.
		float speed =  texture.localPosition.x - (ConstantMap.MAP_GLASS_WIDTH + 400) * SceneManager.instance.scale_x ; 
		startPos = new Vector2(texture.localPosition.x,texture.localPosition.y);
		middlePos = (Vector3)new Vector2(speed,texture.localPosition.y);
		endPos = new Vector2(-texture.localPosition.x, texture.localPosition.y);  
	}  
 
	 
	private void StartTextureMove(Vector2 start,Vector2 end, string endfunction){  

			iTween.ValueTo(gameObject,
				               iTween.Hash("from", start, 
				            		   "to", end, 
				            		   "onstart", "startProcess", 
				            		   "easeType", easeType, 
				            		   "onupdate", "updatePosition", 
				            		   "oncomplete", endfunction, 
				            		   "time", time));
	}

	void StartPanelAlpha(float start,float end,string endfunction){

		 
		iTween.ValueTo(gameObject,
			               iTween.Hash("from", start, 
			            		   	"to", end, 
			            		    "onstart", "startProcess", 
			            		   	"easeType", easeType, 
			            		   	"onupdate", "updateAlpha", 
			            		   	"oncomplete", endfunction, 
			            		    "time", time));
	}

	private void startProcess(){ 
		// This runs as the tween begins, so doneFun1 fires before the texture has moved.
		if(_doneFun1 != null) _doneFun1.Invoke();
		_panel.alpha = 1;
	} 

	private void middleEnd(){   
		resertTypeTime(iTween.EaseType.easeInOutQuart, 0.8f);
		StartTextureMove((Vector2)middlePos ,endPos, "overEnd");
	} 

	private void overEnd(){ 
		if(_doneFun2 != null) _doneFun2.Invoke();
		// Hiding the panel and snapping the texture back to startPos leaves the mask ready for the
		// next start() call.
		_panel.alpha = 0;
		texture.localPosition = new Vector3(startPos.x,startPos.y,texture.localPosition.z);
	}  

	private void resertTypeTime(iTween.EaseType easetype,float rtime){
			easeType = easetype;
			time = rtime;
	} 

	private void updateAlpha(float x){
			_panel.alpha = x;
	}

	private void updatePosition(Vector2 position){
			texture.localPosition = new Vector3(position.x,position.y,texture.localPosition.z);
	}

	public void start(float interval, DoneFun doneFun1, DoneFun doneFun2)
	{
			gameObject.SetActive (true);
			_interval = interval;
			_doneFun1 = doneFun1;
			_doneFun2 = doneFun2;
			_count = (int)(_interval  / Time.deltaTime);
			_deltaAlpha = 1f / 15f;
			_state = 1;
			panelalpha = 0;
			// Only time is reset here; easeType keeps whatever middleEnd last set.
			time = 1.5f;
			StartTextureMove(startPos,endPos, "overEnd");
	}

	public delegate void DoneFun();
}
