using UnityEngine;

/// <summary>
/// Bezier curves.
/// </summary>
public static class Bezier {

	/// <summary>The cubic Bezier point at t (0..1) of p0..p3.</summary>
	public static Vector3 Bezier3V3(Vector2 p0,Vector2 p1,Vector2 p2,Vector2 p3,float t) {
		float u=1-t;
		float a=u*u*u,b=3*u*u*t,c=3*u*t*t,d=t*t*t;
		return new Vector3(a*p0.x+b*p1.x+c*p2.x+d*p3.x,a*p0.y+b*p1.y+c*p2.y+d*p3.y,0);
	}
}
