/*
 * A single text tip opened through the static show. It slides down into place, holds, slides
 * further down and closes itself, using the same three-tween chain and alpha fade as GiftTips.
 * Clicking during the hold skips straight to the exit slide. _tipState tracks the phase for both
 * onComplete and OnClick.
 */
using UnityEngine;


public class Tips : NGUI_windowBase
{
    
    private const float _downTime = 0.5f;
	private const float _waitTime = 2;
	private const float _upTime = 0.5f;
	private Vector2 _startPosition = new Vector2(0,50);
	private Vector2 _waitPosition = new Vector2(0,0);
	private Vector2 _endPosition = new Vector2(0,-50);
	private int _tipState;

    //描述标签
    public UILabel msgLabel;

    protected override void begin()
	{
        base.begin();
        _tipState = 1;

        // Background set to 0.9 alpha when the tip begins.
        this.backGround.GetComponent<UISprite>().alpha = 0.9f;
		iTween.ValueTo(this.gameObject,iTween.Hash("from",_startPosition,"to",_waitPosition,"onstart","windowOnStart","onupdate","update","easetype","easeOutBack","oncomplete","onComplete","time",_upTime));
	}
	public void update(Vector2 v2)
	{
		// For example, y = 25 gives alpha 0.5. The tip is fully opaque only at the rest point y =
		// 0.
		this.GetComponent<UIPanel>().alpha = (50-Mathf.Abs(v2.y))/50;
		float x = v2.x *SceneManager.instance.getScaleX();
		float y = v2.y *SceneManager.instance.getScaleY();
		float z = this.transform.localPosition.z;
		this.transform.localPosition = new Vector3(x,y,z);
	}

    /// <summary>
    /// 完成提示触发的动作
    /// </summary>
	public void onComplete()
	{
        //初始状态
		if(_tipState == 1)
		{
            //滞留状态
			_tipState = 2;
			// Tweening from one point to the same point acts as a _waitTime delay that still ends
			// in onComplete.
			iTween.ValueTo(this.gameObject,iTween.Hash("from",_waitPosition,"to",_waitPosition,"onstart","windowOnStart","onupdate","update","easetype","easeOutBack","oncomplete","onComplete","time",_waitTime));
		}
		else if(_tipState == 2)
		{
            //结束状态
			_tipState = 3;
			iTween.ValueTo(this.gameObject,iTween.Hash("from",_waitPosition,"to",_endPosition,"onstart","windowOnStart","onupdate","update","easetype","easeOutBack","oncomplete","onComplete","time",_downTime));
		}
        else if (_tipState == 3)
        {
            WindowManager.closeWindow(this.gameObject.name, true);
        }
	}


    /// <summary>
    /// 显示提示框
    /// </summary>
    /// <param name="text"></param>
    public static void show(string text)
    {
        // Any existing tip is closed and destroyed first, so a new message replaces it instead of
        // stacking.
        if (WindowManager.getWindow("WindowTips") != null)
        {
            WindowManager.closeWindow("WindowTips",true);
        }
        Tips win = WindowManager.openWindow("WindowTips") as Tips;
        // The text is set right after opening, before the window's begin runs the slide-in.
        win.msgLabel.text = text;
    }

    public void OnClick()
    {
        // Only acts while holding, so clicks during the slide-in or slide-out are ignored.
        if(_tipState == 2)
        {
            _tipState = 3;
            // The hold tween is removed first. Otherwise its oncomplete would still call
            // onComplete and advance the state a second time.
            DestroyImmediate(this.gameObject.GetComponent<iTween>());
            iTween.ValueTo(this.gameObject, iTween.Hash("from", _waitPosition, "to", _endPosition, "onstart", "windowOnStart", "onupdate", "update", "easetype", "easeOutBack", "oncomplete", "onComplete", "time", _downTime));

            return;
        }
    }
}
