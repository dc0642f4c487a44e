// Replacement for the NGUI plug-in: the spring maths that SpringPanel and SpringPosition move by.
using System;
using UnityEngine;

public static class NGUIMath
{
	/// <summary>The share of the remaining distance that a spring of this strength covers in deltaTime (at most 1 s).</summary>
	public static float SpringLerp(float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = (int)Math.Round(deltaTime * 1000f);
		return 1f - (float)Math.Pow(1.0 - Math.Min(1.0, 0.001 * strength), ms);
	}

	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return from + (to - from) * SpringLerp(strength, deltaTime);
	}

	internal static float Distance(Vector3 a, Vector3 b)
	{
		Vector3 d = a - b;
		return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
	}
}
