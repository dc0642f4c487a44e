using UnityEngine;

/// <summary>
/// The pointer position in the coordinates the UI uses.
/// </summary>
public static class MouseKit {

	/// <summary>Pointer relative to the screen centre, in NGUI units (the UI root is one pixel a unit).</summary>
	public static Vector2 getNGUIMouse() {
		Vector3 p=Input.mousePosition;
		return new Vector2(p.x-Screen.width/2f,p.y-Screen.height/2f);
	}

	/// <summary>Pointer on the standard stage (ConstantStage), from its bottom-left corner.</summary>
	public static Vector2 getMouseInGame() {
		Vector3 p=Input.mousePosition;
		return new Vector2(p.x*ConstantStage.STAGE_STANDARD_WIDTH/Screen.width,p.y*ConstantStage.STAGE_STANDARD_HEIGHT/Screen.height);
	}
}
