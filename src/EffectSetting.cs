/*
 * Declares two enums: an effect on/off choice defaulting to None, and effect style kinds.
 */
using UnityEngine;
using AnimationOrTween;

public enum EffectSetting
{
	None,
	Enable,
	Disable,
}

public enum EffectStyle
{
	Rotation,
	Position,
	Scale,
	Partical,
    Smoke,
    Ocean,
}
