/*
 * Two screen orientations; LANDSCAPE is value zero, so it is the default.
 */
using UnityEngine;

public enum LAYOUT_MODE
{
	LANDSCAPE,
	PORTRAIT
}
