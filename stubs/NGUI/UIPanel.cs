// Replacement for the NGUI plug-in: a panel that would draw its widgets; keeps its alpha and clip range.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	/// <summary>Clip centre (x, y) and size (z, w) in the panel's space.</summary>
	public Vector4 clipRange;

	public Transform cachedTransform
	{
		get { return transform; }
	}
}
