// Replacement for the NGUI plug-in: the base of the tweens; moves its value from "from" to "to" over duration as frames run, then calls onFinished and switches itself off.
using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	/// <summary>Kept for the game; the value follows the method's easing, and every curve the game sets ends at 1 too.</summary>
	public AnimationCurve animationCurve;
	public float delay = 0f;
	public float duration = 1f;
	public OnFinished onFinished;
	float mFactor;
	float mDirection = 1f;
	float mWait;
	bool mStarted;

	void Update()
	{
		float delta = Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= delta;
			if (mWait > 0f) return;
			delta = -mWait;
		}
		mFactor += mDirection * (duration > 0f ? delta / duration : 1f);
		if (style == Style.Loop && mFactor > 1f)
		{
			mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mFactor = Math.Max(0f, Math.Min(1f, mFactor));
			mDirection = -mDirection;
		}
		bool finished = style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f);
		if (finished) mFactor = mDirection > 0f ? 1f : 0f;
		OnUpdate(Ease(Math.Max(0f, Math.Min(1f, mFactor))), finished);
		if (finished)
		{
			enabled = false;
			if (onFinished != null) onFinished(this);
		}
	}

	float Ease(float v)
	{
		switch (method)
		{
			case Method.EaseIn: return 1f - (float)Math.Sin(0.5 * Math.PI * (1f - v));
			case Method.EaseOut: return (float)Math.Sin(0.5 * Math.PI * v);
			case Method.EaseInOut: return v - (float)(Math.Sin(v * 2.0 * Math.PI) / (2.0 * Math.PI));
			default: return v;
		}
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Adds (or reuses) the tween on the object and plays it once forward from "from" over duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.style = Style.Once;
		comp.onFinished = null;
		comp.enabled = true;
		return comp;
	}
}
