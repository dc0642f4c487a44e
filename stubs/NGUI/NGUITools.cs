// Replacement for the NGUI plug-in: NGUI's helper functions, plus the game's own change-type constants.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	// The game's change types, passed to change(source, type); they lie above every ButtonCommand value.
	public const int CHANGE_CECK = 20001;
	public const int CHANGE_SELECT = 20002;
	public const int CHANGE_ALLOCATION_SELECT = 20003;
	public const int CHANGE_CONFIRM = 20004;
	public const int CHANGE_DONATION = 20005;
	public const int CHANGE_SELECTED = 20006;
	public const int CHANGE_GROUP_STATE = 20007;
	public const int CHANGE_TROOP = 20008;
	public const int CHANGE_LOOK_UNION_FIGHT = 20009;
	public const int CHANGE_ARMY_SELECT = 20010;
	public const int CHANGE_ARMY_CLOSE = 20011;
	public const int CHANGE_ARMY_AUTO_SET = 20012;
	public const int CHANGE_ARMY = 20013;

	/// <summary>Instantiates the prefab under the parent, with the parent's layer and a reset local transform.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>Gives the widget a trigger box collider so that it receives clicks.</summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		if (go == null) return null;
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null) box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		return box;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>NGUI's rule: activating an object whose children are all inactive activates them too; deactivating switches the object alone.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; ++i)
		{
			if (t.GetChild(i).gameObject.activeSelf) return;
		}
		for (int i = 0; i < t.childCount; ++i) Activate(t.GetChild(i));
	}

	/// <summary>The children that UIGrid and UITable lay out: the active ones (all when activeOnly is false), by name when sorted.</summary>
	internal static List<Transform> GetLayoutChildren(Transform parent, bool activeOnly, bool sorted)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (!activeOnly || t.gameObject.activeSelf) list.Add(t);
		}
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		return list;
	}
}
