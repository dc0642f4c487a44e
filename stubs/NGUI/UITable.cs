// Replacement for the NGUI plug-in: a table that puts its active children in rows by their widgets' size (a widget is as large as its scale, as in NGUI 2).
using System;
using UnityEngine;

public class UITable : MonoBehaviour
{
	/// <summary>One column: the game's tables are lists of rows.</summary>
	public int columns = 1;
	public Vector2 padding = Vector2.zero;
	public bool sorted = true;
	public bool hideInactive = true;
	public bool repositionNow = false;
	bool mStarted;

	void Start()
	{
		mStarted = true;
		Reposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		if (!mStarted)
		{
			repositionNow = true;
			return;
		}
		float x = 0f, y = 0f, rowHeight = 0f;
		int col = 0;
		foreach (Transform t in NGUITools.GetLayoutChildren(transform, hideInactive, sorted))
		{
			Vector2 size = SizeOf(t);
			t.localPosition = new Vector3(x + padding.x + size.x * 0.5f, -(y + padding.y + size.y * 0.5f), t.localPosition.z);
			x += size.x + padding.x * 2f;
			rowHeight = Math.Max(rowHeight, size.y + padding.y * 2f);
			if (columns > 0 && ++col >= columns)
			{
				col = 0;
				x = 0f;
				y += rowHeight;
				rowHeight = 0f;
			}
		}
	}

	static Vector2 SizeOf(Transform t)
	{
		float w = 0f, h = 0f;
		foreach (UIWidget widget in t.GetComponentsInChildren<UIWidget>())
		{
			Vector3 s = widget.transform.localScale;
			w = Math.Max(w, Math.Abs(s.x));
			h = Math.Max(h, Math.Abs(s.y));
		}
		return new Vector2(w, h);
	}
}
