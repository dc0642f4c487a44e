using UnityEngine;

/// <summary>
/// Drives the beginner guide while it runs (added to the UI camera): moves the guide window
/// (tag "windowbeginguide") to its next step and places its highlight area.
/// </summary>
public class NGUIPosition : MonoBehaviour
{
	/// <summary>
	/// Set to move the guide on by itself at the next frame.
	/// </summary>
	public static bool isnext;

	void Update()
	{
		if (isnext)
		{
			isnext = false;
			nextStep();
		}
	}

	public void DestroySelf()
	{
		Destroy(this);
	}

	/// <summary>
	/// Moves the guide on when the step it is about to show (WindowBeginnerGuide.a) is one of steps.
	/// </summary>
	public static void ContinueGuide(params int[] steps)
	{
		if (!WindowBeginnerGuide.isStartGride || System.Array.IndexOf(steps, WindowBeginnerGuide.a) < 0)
		{
			return;
		}
		nextStep();
	}

	/// <summary>
	/// As ContinueGuide(steps), only when check answers true.
	/// </summary>
	public static void ContinueGuide(int[] steps, CallBackB check)
	{
		if (check != null && !check())
		{
			return;
		}
		ContinueGuide(steps);
	}

	private static void nextStep()
	{
		GameObject go = GameObject.FindWithTag("windowbeginguide");
		if (go == null)
		{
			return;
		}
		WindowBeginnerGuide guide = go.GetComponent<WindowBeginnerGuide>();
		int step = WindowBeginnerGuide.a;
		// The step table positions apply while the highlight sits under the guide's own frame.
		if (guide.selectAreaGameObject != null && guide.selectAreaPosition != null && step < guide.selectAreaPosition.Length
			&& guide.mainParents != null && guide.selectAreaGameObject.transform.parent == guide.mainParents)
		{
			guide.selectAreaGameObject.transform.localPosition = guide.selectAreaPosition[step];
		}
		guide.SetBeginnerGuideWindow();
	}

	/// <summary>
	/// Puts the highlight area back under the guide frame (parent), where the step positions apply.
	/// </summary>
	public static void ChangeMyPartent(GameObject area, GameObject parent)
	{
		if (area == null || parent == null)
		{
			return;
		}
		area.transform.parent = parent.transform;
		area.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Places the highlight area on target, offset by (x, y): as target's child, or, when keepParent
	/// (targets outside the UI such as city buildings), at target's world position under its own parent.
	/// </summary>
	public static void ChangeParent1(GameObject area, GameObject target, float x, float y, bool keepParent = false)
	{
		if (area == null || target == null)
		{
			return;
		}
		if (keepParent)
		{
			Vector3 p = target.transform.position;
			area.transform.position = new Vector3(p.x + x, p.y + y, area.transform.position.z);
			return;
		}
		area.transform.parent = target.transform;
		area.transform.localPosition = new Vector3(x, y, area.transform.localPosition.z);
		area.transform.localScale = Vector3.one;
	}
}
