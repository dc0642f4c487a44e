// Replacement for the NGUI plug-in: springs the draggable panel above it so that the child nearest the panel's centre is centred.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public SpringPanel.OnFinished onFinished;
	GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	void OnEnable()
	{
		Recenter();
	}

	public void Recenter()
	{
		// NGUI's UICenterOnChild also hooks the draggable panel's drag-finished event so that it
		// recenters after every drag, but this stub recenters only when it is enabled or Recenter
		// is called.
		UIDraggablePanel drag = NGUITools.FindInParents<UIDraggablePanel>(gameObject);
		if (drag == null || drag.panel == null) return;
		Vector4 clip = drag.panel.clipRange;
		Transform dt = drag.panel.cachedTransform;
		Vector3 center = dt.localPosition;
		center.x += clip.x;
		center.y += clip.y;
		if (dt.parent != null) center = dt.parent.TransformPoint(center);

		Transform closest = null;
		float min = float.MaxValue;
		Transform trans = transform;
		for (int i = 0; i < trans.childCount; ++i)
		{
			Transform t = trans.GetChild(i);
			float d = NGUIMath.Distance(t.position, center);
			if (d < min)
			{
				min = d;
				closest = t;
			}
		}
		if (closest == null)
		{
			mCenteredObject = null;
			return;
		}
		mCenteredObject = closest.gameObject;
		Vector3 offset = dt.InverseTransformPoint(closest.position) - dt.InverseTransformPoint(center);
		if (drag.scale.x == 0f) offset.x = 0f;
		if (drag.scale.y == 0f) offset.y = 0f;
		if (drag.scale.z == 0f) offset.z = 0f;
		SpringPanel.Begin(drag.gameObject, dt.localPosition - offset, springStrength).onFinished = onFinished;
	}
}
