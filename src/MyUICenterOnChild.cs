using UnityEngine;

/// <summary>
/// Sits on the grid of a draggable panel and scrolls the panel so a given page is centred.
/// </summary>
public class MyUICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	public GameObject centeredObject;

	public void SetCenteredObject(GameObject page)
	{
		centeredObject = page;
		Transform panel = transform.parent;
		if (page == null || panel == null)
		{
			return;
		}
		Vector3 offset = page.transform.localPosition + transform.localPosition;
		SpringPanel.Begin(panel.gameObject, new Vector3(-offset.x, -offset.y, panel.localPosition.z), springStrength);
	}
}
