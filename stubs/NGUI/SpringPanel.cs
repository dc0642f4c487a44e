// Replacement for the NGUI plug-in: springs a panel to a target position over frames, moving its clip range with it, then calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;
	float mThreshold;

	void Update()
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		if (mThreshold == 0f) mThreshold = NGUIMath.Distance(target, before) * 0.005f;
		Vector3 after = NGUIMath.SpringLerp(before, target, strength, Time.deltaTime);
		bool done = mThreshold >= NGUIMath.Distance(after, target);
		if (done)
		{
			after = target;
			enabled = false;
		}
		t.localPosition = after;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			Vector4 cr = panel.clipRange;
			cr.x -= after.x - before.x;
			cr.y -= after.y - before.y;
			// NGUI's SpringPanel also updates the draggable panel's scroll bars after each move,
			// but this stub only shifts the clip range.
			panel.clipRange = cr;
		}
		if (done && onFinished != null) onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.mThreshold = 0f;
		sp.enabled = true;
		return sp;
	}
}
