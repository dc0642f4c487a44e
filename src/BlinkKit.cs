using UnityEngine;

/// <summary>
/// Blink Kit.
/// Fades the target sprite's color towards transformColor and back, once per interval,
/// while playing. pause() stops it and restores white.
/// </summary>

public class BlinkKit : MonoBehaviour {

	public UISprite targetSprite;
	public Color transformColor = new Color(1,1,1,1);
	public float interval = 1;
	private float _r, _g, _b, _a, _time = 0f;
	
	private bool _play = true;
	
	// Use this for initialization
	void Start () {
		// The step per frame is sized from the first frame's deltaTime. Example: interval 1 at
		// 0.02s gives 50 steps, so a target r of 0.5 moves r by -0.01 per frame, starting from
		// white.
		float f = interval / Time.deltaTime;
		_r = (transformColor.r-1)/f;
		_g = (transformColor.g-1)/f;
		_b = (transformColor.b-1)/f;
		_a = (transformColor.a-1)/f;
	}
	
	// Update is called once per frame
	void Update () {
		if(targetSprite == null || !_play){
			return ;
		};
		_time += Time.deltaTime;
		//change color
		targetSprite.color = new Color(targetSprite.color.r+_r,targetSprite.color.g+_g,targetSprite.color.b+_b,targetSprite.color.a+_a);
		//turn a twice.
		if(_time > interval){
			// Flipping the signs each interval swings the color back the other way.
			_r = -_r;
			_g = -_g;
			_b = -_b;
			_a = -_a;
			_time = 0f;
		}
		
	}
	
	public void play(){
		this._play = true;
	}
	
	/// <summary>
	/// Pausing restores white and clears the timer.
	/// </summary>
	public void pause(){
		this._play = false;
		init();
	}
	
	private void init(){
		targetSprite.color = new Color(1,1,1,1);
		_time = 0f;
	}
	
	
	
	public bool isPlay(){
		return this._play;
	}
}
