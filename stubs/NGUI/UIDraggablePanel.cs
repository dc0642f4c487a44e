// Replacement for the NGUI plug-in: a panel that is dragged (NGUI 2); no drag input arrives here, so it only holds its settings.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public bool restrictWithinPanel = true;
	/// <summary>Drag scale per axis; 0 means the panel does not move along that axis.</summary>
	public Vector3 scale = Vector3.one;
	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			return mPanel;
		}
	}

	public void DisableSpring()
	{
		SpringPanel sp = GetComponent<SpringPanel>();
		if (sp != null) sp.enabled = false;
	}
}
