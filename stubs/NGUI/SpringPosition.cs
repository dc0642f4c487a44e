// Replacement for the NGUI plug-in: springs an object to a local target position over frames, then calls onFinished.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished(SpringPosition spring);

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;
	float mThreshold;

	void Update()
	{
		Transform t = transform;
		if (mThreshold == 0f) mThreshold = NGUIMath.Distance(target, t.localPosition) * 0.001f;
		t.localPosition = NGUIMath.SpringLerp(t.localPosition, target, strength, Time.deltaTime);
		if (mThreshold >= NGUIMath.Distance(target, t.localPosition))
		{
			t.localPosition = target;
			enabled = false;
			// NGUI's SpringPosition also sends callWhenFinished to an eventReceiver here, but this
			// stub only calls onFinished.
			if (onFinished != null) onFinished(this);
		}
	}

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null) sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		if (!sp.enabled)
		{
			sp.mThreshold = 0f;
			sp.enabled = true;
		}
		return sp;
	}
}
