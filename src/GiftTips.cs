/*
 * Shows a gift tip that slides down into place, holds, slides further down and then closes its own
 * window. iTween feeds Vector2 positions to update, which derives both the panel alpha and the
 * scaled local position from them. onComplete uses _state to chain the three tweens. The
 * InitMessageLabel overloads fill the msgLabels slots, and initMessageLabel joins all lines into
 * the first slot and sizes the background to match.
 */
using UnityEngine;

public class GiftTips:NGUI_windowBase
{
    private const float _downTime = 0.5f;
	private const float _waitTime = 2;
	private const float _upTime = 0.5f;
	private Vector2 _startPosition = new Vector2(0,50);
	private Vector2 _waitPosition = new Vector2(0,0);
	private Vector2 _endPosition = new Vector2(0,-50);
	/// <summary>
	/// 1 = sliding in, 2 = holding, 3 = sliding out. Each tween's oncomplete calls onComplete,
	/// which reads this value to start the next phase.
	/// </summary>
	private int _state;

    //背景
    public UISprite backSp;
    //描边
    public GameObject bsp;

    /// <summary>
    /// Fixed pool of 14 label slots. The overloads index into it and reject or wrap input that
    /// doesn't fit.
    /// </summary>
    public GameObject[] msgLabels = new GameObject[14];

    static System.Collections.Generic.List<string> tips = new System.Collections.Generic.List<string>();
    protected override void begin()
	{
        base.begin();

		_state = 1;
		iTween.ValueTo(this.gameObject,iTween.Hash("from",_startPosition,"to",_waitPosition,"onstart","windowOnStart","onupdate","update","easetype","easeOutBack","oncomplete","onComplete","time",_upTime));
	}
	public void update(Vector2 v2)
	{
		// Alpha fades with distance from the rest point: y = 50 gives 0, y = 25 gives 0.5, y = 0
		// gives 1 and y = -50 gives 0 again.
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
		if(_state == 1)
		{
			_state = 2;
			// Tweening from _waitPosition to the same point acts as a _waitTime delay that keeps
			// the tip fully visible and still ends in onComplete.
			iTween.ValueTo(this.gameObject,iTween.Hash("from",_waitPosition,"to",_waitPosition,"onstart","windowOnStart","onupdate","update","easetype","easeOutBack","oncomplete","onComplete","time",_waitTime));
		}
		else if(_state == 2)
		{
			_state = 3;
			iTween.ValueTo(this.gameObject,iTween.Hash("from",_waitPosition,"to",_endPosition,"onstart","windowOnStart","onupdate","update","easetype","easeOutBack","oncomplete","onComplete","time",_downTime));
		}
		else if(_state == 3)
		{
			// The third completion closes this window by its GameObject name.
			WindowManager.closeWindow(this.gameObject.name, true);
        }
	}

    /// <summary>
    /// 初始化多个label
    /// </summary>
    /// <param name="txt">UILabel组</param>
    /// <param name="startIndex">开始位置</param>
    /// <param name="initNum">初始化数量</param>
    public void InitMessageLabel(string[] txt, int startIndex, int initNum)
    {
        // Background height grows 25 per line on a base of 55. For example, initNum 3 gives a
        // height of 130.
        this.backSp.transform.localScale = new Vector3(this.backSp.transform.localScale.x, 25 * initNum + 55, this.backSp.transform.localScale.z);
        // Covers initNum - 1 slots, wrapping the slot index with the modulo while txt is read at
        // the unwrapped index. For example, startIndex 12 and initNum 4 give i = 12, 13, 14, which
        // use slots 12, 13, 0 and txt[12..14].
        for (int i = startIndex; i < (startIndex + initNum - 1); i++)
        {
            msgLabels[i % msgLabels.Length].GetComponent<TweenPosition>().enabled = false;
            msgLabels[i % msgLabels.Length].transform.localPosition = new Vector3(0, -300, 0);
        }
        for (int i = startIndex; i < (startIndex + initNum - 1); i++)
        {
            msgLabels[i % msgLabels.Length].GetComponent<UILabel>().text = txt[i];
            msgLabels[i % msgLabels.Length].GetComponent<TweenPosition>().enabled = true;
        }
    }

    //由上至下排序
    public void initMessageLabel(string[] txt,int length)
    {
        // Rejects more lines than slots with an Alert and changes nothing.
        if (txt.Length > msgLabels.Length)
        {
            Alert.show("InputError", "initNum is Error!");
        }
        else
        {
            //设置纹理长度
            int ttt = txt.Length-1>=0?txt.Length-1:0;
            // Height is 60 plus 25 per extra line. Three lines give 110, and an empty array gives
            // 60 with empty text.
            this.backSp.transform.localScale = new Vector3(562, 60 + 25 * ttt, 1);

            //整理字符串为一个
            string infor = txt.Length > 0 ? txt[0] + "\n" : "";
            // Every line, including the last, ends with "\n".
            for (int i = 1; i < txt.Length; i++)
            {
                infor += txt[i] + "\n";
            }
            msgLabels[0].GetComponent<UILabel>().text = infor;
        }
    }


    /// <summary>
    /// 从开始位置初始化几个label
    /// </summary>
    /// <param name="txt">符数序列</param>
    /// <param name="startLabel">开始的label位置</param>
    public void InitMessageLabel(string[] txt, int startLabel)
    {
        // The lines must fit from startLabel onward. With 14 slots, startLabel 10 and 5 lines
        // reach 15 and are rejected.
        if (txt.Length + startLabel > msgLabels.Length)
        {
            Alert.show("InputError", "initNum is Error!");
        }
        else
        {
            for (int i = 0; i < txt.Length; i++)
            {
                msgLabels[i + startLabel].GetComponent<TweenPosition>().enabled = false;
                msgLabels[i + startLabel].transform.localPosition = new Vector3(0, -300, 0);
            }
            // All slots are parked at (0, -300, 0) with their tweens off before any is filled and
            // re-enabled.
            for (int i = 0; i < txt.Length; i++)
            {
                msgLabels[i + startLabel].GetComponent<UILabel>().text = txt[i];
                msgLabels[i + startLabel].GetComponent<TweenPosition>().enabled = true;
            }
        }
    }

    public void InitMessageLabel(string[] txt)
	{
        if (txt.Length > msgLabels.Length)
        {
            Alert.show("InputError", "initNum is Error!");
        }
        else
        {
            for (int i = 0; i < txt.Length; i++)
            {
                msgLabels[i].GetComponent<TweenPosition>().enabled = false;
                msgLabels[i].transform.localPosition = new Vector3(0, -300, 0);
            }
            for (int i = 0; i < txt.Length; i++)
            {
                msgLabels[i].GetComponent<UILabel>().text = txt[i];
                msgLabels[i].GetComponent<TweenPosition>().enabled = true;
            }
        }
    }
}
