/*
 * Fills the union upgrade panel from the player's own union: its name with its level, its level
 * time, and one row for each resource the next level needs, coloured red when the union holds
 * less. update rebuilds the rows from scratch each time, so it can run again whenever the union
 * changes. change switches the science window back to its centre group on type 43; the other
 * change overloads do nothing.
 */
using UnityEngine;

/// <summary>
/// Union-level details in WindowUnionScience: the level, its upgrade time, and what the next level
/// needs (Union.UPLEVEL_CONSUMES) against the union's resources.
/// </summary>
public class ShowUnionUplevelDes : MonoBehaviour, ChangeListener
{
	public UILabel labelName;
	public UILabel labelTime;
	public UITable contentXBOX2;

	[HideInInspector] public WindowUnionScience fawin;

	/// <summary>
	/// Column i of the requirement and resource arrays, counted from 1, is named by KINDS[i-1],
	/// which gives both the icon and the label.
	/// </summary>
	private static readonly string[] KINDS = { "money", "iron", "wood", "leather", "food" };

	public void update()
	{
		// fawin is only filled here unless it is set from outside, and change does nothing while
		// it is null.
		if (fawin == null)
		{
			fawin = GetComponentInParent<WindowUnionScience>();
		}
		Union union = Player.self.getManorBases().getUnion();
		if (union == null)
		{
			return;
		}
		labelName.text = union.getName() + " " + StringKit.toLevel(union.getLevel());
		labelTime.text = DateKit.toString(union.getLevelTime());
		// Old rows are removed first so that a repeated update does not stack them.
		foreach (Transform t in contentXBOX2.transform)
		{
			Destroy(t.gameObject);
		}
		if (Union.UPLEVEL_CONSUMES == null || Union.UPLEVEL_CONSUMES.Length == 0)
		{
			return;
		}
		// Levels past the end of the table reuse its last row; with 5 rows, level 7 reads row 4.
		int level = Mathf.Min(union.getLevel(), Union.UPLEVEL_CONSUMES.Length - 1);
		int[] need = Union.UPLEVEL_CONSUMES[level];
		int[] have = union.getResources();
		// Index 0 of need is skipped, and the loop stops at the shorter of need and the five
		// kinds.
		for (int i = 1; i < need.Length && i <= KINDS.Length; i++)
		{
			// A zero requirement hides its row, as in ShowUnionScienceDes.
			if (need[i] == 0)
			{
				continue;
			}
			bool isOk = need[i] <= have[i];
			WindowBuildItem item = ResourceManager.instance.creatGameObject("scenes/windows/science/WindowScience_XBOX").GetComponent<WindowBuildItem>();
			item.transform.parent = contentXBOX2.transform;
			item.transform.localPosition = new Vector3(0, 0, -10);
			item.transform.localScale = new Vector3(1, 1, 1);
			item.gameObject.name = "0" + i;
			item.setData("icon_ui_" + KINDS[i - 1], isOk, Translator.trans(KINDS[i - 1]), StringKit.intToThousand(need[i]),
				ColorKit.setLabelColor(StringKit.intToThousand(have[i]), isOk ? UILabelColor.white : UILabelColor.red));
		}
		contentXBOX2.repositionNow = true;
	}

	/// <summary>
	/// 43 goes back to the science list.
	/// </summary>
	public void change(object source, int type)
	{
		if (type == 43 && fawin != null)
		{
			fawin.leftGroup.SetActive(false);
			fawin.centerGroup.SetActive(true);
			fawin.rightGroup.SetActive(false);
			fawin.UnionScienceDesGroup.SetActive(false);
			fawin.UnionUpLevelDesGroup.SetActive(false);
		}
	}

	public void change(object source, int type, int value) { }
	public void change(object source, int type, int v1, int v2) { }
	public void change(object source, int type, int v1, int v2, int v3) { }
	public void change(object source, int type, int v1, long v2, int v3) { }
	public void change(object source, int type, object value) { }
	public void change(object source, int type, object v1, object v2) { }
	public void change(object source, int type, object v1, object v2, object v3) { }
}
