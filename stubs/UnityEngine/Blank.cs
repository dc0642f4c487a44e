// Stand-in for the Unity engine: blank placeholders for art and scene objects that no file or code made.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Blank
	{
		const int ArrayLength = 8;
		/// <summary>Blank objects this deep (window, field, field, field) get their own fields filled.</summary>
		internal const int Depth = 4;
		/// <summary>
		/// What a window's prefab holds beyond blanks, one entry a part. The key is "Class.path": a component
		/// class and the path of names from its object to the part (a field's name first, or a part that no
		/// field names). The value lists, comma-separated: "length N" (an array field's length), "class C"
		/// (its elements' class), "at A/B" (its elements are the objects A/B0, A/B1, ..), "beside" (the
		/// field's object lies beside the owner, which clears its own children), "rows N C" (children named
		/// "0".."N-1", or "rows A/B/.. C" named so, each with a C; in each element of an array field),
		/// "add C" (a component on the part), "grid N DX DY" (its children in rows of N, DX and DY apart,
		/// centred on it), "fill" (its fields filled though it lies deeper than Depth), "whole" (it is no
		/// blank: GetComponent of a component it lacks answers null, as in Unity), or "member value"
		/// (a field or property of the part's components, e.g. tag, name, text, cmd; ".." is the object
		/// above the part, "#" the element's index in its array field), or "same F" (the field holds
		/// the part of field F: one object under two names). An empty path is the object itself.
		/// </summary>
		public static readonly Dictionary<string, string> parts = new Dictionary<string, string>
		{
			{ "WindowSign1.items", "length 7" },
			// the twelve squads of a battle, six a side
			{ "BattleWindow.lifePos", "length 12" },
			{ "BattleWindow.lifeLabels", "length 12" },
			{ "BattleWindow.typeLabels", "length 12" },
			{ "DietScrollerV.panel", "beside" },
			// one switch button a WindowSetting.STATES bit; twelve heads (male)
			{ "WindowSetting.selects", "length 7" },
			{ "WindowSetting.timeTransform", "rows 0/5/10/15/20/25/30/40 UICheckbox" },
			{ "WindowChangeAvatar.icons", "length 12" },
			{ "WindowChat1.parentsMessageObjcet", "rows 30 MessageContent" },
			{ "WindowChat1.chatInput", "tag windowChatInput" },
			{ "WindowChat1.nameLabelShow", "tag windowchatNameLabel" },
			{ "WindowChat1.buttonGroup", "add NGUI_TapContentBase, tag windowchatbuttonGroup" },
			{ "WindowChat1.buttonGroup/privateButton", "add PVZ_TapbuttonBase, tag RightprivateButton" },
			{ "WindowChronicle.draggPanel", "rows 20 ChronicleMessage" },
			// level, six benefits, badge, level cap
			{ "WindowVip.VipMessageObjects", "rows 9 UILabel" },
			{ "WindowUI.chatFrame", "add ChatFrame" },
			{ "windowReadyFight.tapContent/tapButtonList1", "name taskButton, cmd CMD_TAB_BUTTON" },
			// the page buttons are the tabs of the tab group
			{ "WindowPlayer.buttons", "class PVZ_TapbuttonBase, at taps/tapButtonList" },
			{ "WindowPlayer.taps/tapButtonList0", "cmd CMD_TAB_BUTTON" },
			{ "WindowBarracks1_box.slider", "eventReceiver .., functionName OnSliderValueChange" },
			{ "WindowMail.labelAllMailNum", "text 0" },
			{ "WindowMail.labelAllLogMailNum", "text 0" },
			// a ground tile of the world map: 5 x 8 map cells of 128 x 120 (ConstantMap)
			{ "WorldGlassRandom.", "rows 40 MapGlass, grid 5 128 120" },
			// a store box's button, a level deeper than blanks are filled, has its caption label
			{ "StoreBox.baseData", "fill" },
			// WindowTask tells the daily-task buttons apart by name: a row's button by its row
			{ "NormalItems.disItems/button", "name #" },
			{ "NormalItems.discardButton", "name Discard Button" },
			{ "NormalItems.refershButton", "name Refreah Button" },
			// five angel slots in a row; a slot gets its drag icon when an angel is put in it
			{ "PanelSetAngle.angleGrids", "length 5, whole, at slots/angleGrids" },
			{ "PanelSetAngle.slots", "grid 5 110 0" },
			// a buff row's one button carries both the buy command and the book's sid
			{ "WindowMagicEffect_box.buyButton", "same baseData" },
			{ "WindowUnionMemberSetting.closeButton", "add WindowCloseButton, destroy true" },
			// the close buttons that the beginner guide points at; the stage list's close (cmd 100) also
			// reopens the chapter list
			{ "WindowBarracks1.guideCloseButton", "add WindowCloseButton, destroy true" },
			{ "WindowSubTask.guideCloseTarget", "add NGUI_buttonBase, cmd CMD_SCENEMISSION_CLOSE_SUBMISSION, window .., add WindowCloseButton, destroy true" },
			{ "WindowMission.guideCloseTarget", "add WindowCloseButton, destroy true" },
			{ "WindowPlayer.guideCloseTarget", "add WindowCloseButton, destroy true" },
			{ "WindowOffice.guideCloseTarge", "add WindowCloseButton, destroy true" },
			{ "WindowTask.guideCloseObject", "add WindowCloseButton, destroy true" },
			// tabs, named as their window tells them apart
			{ "WindowBarracks1.taps/tapButtonList0", "name buildButton1" },
			{ "WindowBarracks1.taps/tapButtonList1", "name buildButton2" },
			{ "WindowBarracks1.taps/tapButtonList2", "name buildButton3" },
			{ "WindowScience.taps/tapButtonList0", "name buildButton1" },
			{ "WindowScience.taps/tapButtonList1", "name buildButton2" },
			{ "WindowScience.taps/tapButtonList2", "name buildButton3" },
			{ "WindowMagic.buttonGroup/tapButtonList0", "name buildButton3" },
			{ "WindowMagic.buttonGroup/tapButtonList1", "name buildButton2" },
			{ "WindowMagic.buttonGroup/tapButtonList2", "name buildButton1" },
			{ "windowReadyFight.tapContent/tapButtonList2", "name angelButton" },
			{ "windowReadyFight.tapContent/tapButtonList3", "name fixButton" },
			{ "WindowUnion.tapContentBase/tapButtonList0", "name buildButton1" },
			{ "WindowUnion.tapContentBase/tapButtonList1", "name buildButton2" },
			{ "WindowUnion.tapContentBase/tapButtonList2", "name buildButton3" },
			{ "WindowUnionScience.tapContentBase/tapButtonList0", "name buildButton4" },
			{ "WindowUnionScience.tapContentBase/tapButtonList1", "name buildButton5" },
			{ "WindowUnionScience.tapContentBase/tapButtonList2", "name buildButton6" },
			{ "WindowResourceList.tapGroup/tapButtonList0", "name leftTabButton, cmd CMD_TAB_BUTTON" },
			{ "WindowResourceList.tapGroup/tapButtonList1", "name rightTabButton, cmd CMD_TAB_BUTTON" },
			{ "WindowTavern.leftTap", "add PVZ_TapbuttonBase, name buildButton1, cmd CMD_TAB_BUTTON" },
			{ "WindowTavern.centerTap", "add PVZ_TapbuttonBase, name buildButton2, cmd CMD_TAB_BUTTON" },
			{ "WindowTavern.rightTap", "add PVZ_TapbuttonBase, name buildButton3, cmd CMD_TAB_BUTTON" },
		};
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static void FillPending(Component c)
		{
			if (c.fillPending) Fill(c);
		}

		/// <summary>Fills the null inspector fields of a component on a blank object with blank children.</summary>
		internal static void Fill(Component c)
		{
			c.fillPending = false;
			if (c is Transform) return;
			FillFields(c, c.GetType(), c.go, "", 0);
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (KeyValuePair<string, string> part in parts)
					if (part.Key.StartsWith(t.Name + "."))
					{
						List<GameObject> found = Find(c, part.Key.Substring(t.Name.Length + 1));
						for (int i = 0; i < found.Count; i++)
							foreach (string[] item in Items(part.Value)) Apply(found[i], item, i);
					}
		}

		static IEnumerable<string[]> Items(string value)
		{
			foreach (string item in value.Split(',')) yield return item.Trim().Split(' ');
		}

		static bool Has(Type t, FieldInfo f, string word, out string arg)
		{
			arg = null;
			string value;
			if (!parts.TryGetValue(t.Name + "." + f.Name, out value)) return false;
			foreach (string[] item in Items(value))
				if (item[0] == word) { arg = item.Length > 1 ? item[1] : null; return true; }
			return false;
		}

		/// <summary>The part's objects: a field's object (an array field's elements), else a child found or made by name.</summary>
		static List<GameObject> Find(Component c, string path)
		{
			string[] names = path.Split('/');
			List<GameObject> found = new List<GameObject>();
			FieldInfo f = c.GetType().GetField(names[0], Flags & ~BindingFlags.DeclaredOnly);
			object v = f == null ? null : f.GetValue(c);
			if (v is Array a) foreach (object e in a) found.Add(e is Component ec ? ec.go : e as GameObject);
			else if (v is Object) found.Add(v is Component vc ? vc.go : (GameObject)v);
			else found.Add(path == "" ? c.go : Child(c.go, names[0]));
			for (int i = 1; i < names.Length; i++)
				for (int j = 0; j < found.Count; j++) found[j] = Child(found[j], names[i]);
			return found;
		}

		static GameObject Child(GameObject owner, string name)
		{
			Transform ch = owner.tr.Child(name);
			if (ch != null) return ch.go;
			GameObject g = new GameObject(name) { isBlank = true, blankDepth = owner.blankDepth + 1 };
			g.tr.SetParent(owner.tr, false);
			return g;
		}

		static void Apply(GameObject g, string[] item, int index)
		{
			if (item[0] == "length" || item[0] == "beside" || item[0] == "class" || item[0] == "at" || item[0] == "same") return;
			if (item[0] == "rows")
			{
				string[] names = item[1].Contains("/") ? item[1].Split('/') : null;
				int n = names == null ? int.Parse(item[1]) : names.Length;
				for (int i = 0; i < n; i++) Add(Child(g, names == null ? i.ToString() : names[i]), item[2]);
			}
			else if (item[0] == "add") Add(g, item[1]);
			else if (item[0] == "grid")
			{
				int cols = int.Parse(item[1]), rows = (g.tr.childCount + cols - 1) / cols;
				for (int i = 0; i < g.tr.childCount; i++)
					g.tr.GetChild(i).localPosition = new Vector3((i % cols - (cols - 1) / 2f) * int.Parse(item[2]), ((rows - 1) / 2f - i / cols) * int.Parse(item[3]), 0);
			}
			else if (item[0] == "fill") foreach (Component c in g.components.ToArray()) FillPending(c);
			else if (item[0] == "whole") g.isBlank = false;
			else
				foreach (Component c in g.components.ToArray())
					for (Type t = c.GetType(); t != null; t = t.BaseType)
					{
						FieldInfo f = t.GetField(item[0], Flags);
						PropertyInfo p = f == null ? t.GetProperty(item[0], Flags) : null;
						Type type = f != null ? f.FieldType : p != null && p.CanWrite ? p.PropertyType : null;
						if (type == null) continue;
						string value = string.Join(" ", item, 1, item.Length - 1).Replace("#", index.ToString());
						object v = value == ".." ? g.tr.parent.go : Convert.ChangeType(value, type);
						if (f != null) f.SetValue(c, v); else p.SetValue(c, v);
						break;
					}
		}

		static void Add(GameObject g, string cls)
		{
			Type type = Engine.FindType(cls, typeof(Component));
			if (g.Find(type) == null) g.AddComp(type, g.blankDepth < Depth);
		}

		/// <summary>Also fills fields of a [Serializable] plain class (never null in Unity) and its arrays.</summary>
		static void FillFields(object c, Type type, GameObject owner, string prefix, int depth)
		{
			for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(HideInInspector), true) || f.IsDefined(typeof(NonSerializedAttribute), true)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					Type ft = f.FieldType;
					string name = prefix + f.Name;
					if (Fits(ft))
					{
						string arg;
						GameObject at = Has(t, f, "beside", out arg) && owner.tr.parent != null ? owner.tr.parent.go : owner;
						if (Has(t, f, "same", out arg)) name = prefix + arg;
						if (!Object.Alive(f.GetValue(c) as Object)) f.SetValue(c, Make(at, name, ft));
					}
					else if (ft.IsArray && Fits(ft.GetElementType()))
					{
						Array a = f.GetValue(c) as Array;
						string arg;
						int n = Has(t, f, "length", out arg) ? int.Parse(arg) : ArrayLength;
						if (a == null || a.Length == 0) { a = Array.CreateInstance(ft.GetElementType(), n); f.SetValue(c, a); }
						Type et = Has(t, f, "class", out arg) ? Engine.FindType(arg, ft.GetElementType()) : ft.GetElementType();
						GameObject at = owner;
						string place;
						if (Has(t, f, "at", out place))
						{
							string[] path = place.Split('/');
							for (int i = 0; i < path.Length - 1; i++) at = Child(at, path[i]);
							name = path[path.Length - 1];
						}
						for (int i = 0; i < a.Length; i++)
							if (!Object.Alive(a.GetValue(i) as Object)) a.SetValue(Make(at, name + i, et), i);
					}
					else if (depth < 2 && Plain(ft))
					{
						if (f.GetValue(c) == null) f.SetValue(c, Activator.CreateInstance(ft));
						FillFields(f.GetValue(c), ft, owner, name + ".", depth + 1);
					}
					else if (depth < 2 && ft.IsArray && Plain(ft.GetElementType()))
					{
						Array a = f.GetValue(c) as Array;
						if (a == null || a.Length == 0) { a = Array.CreateInstance(ft.GetElementType(), ArrayLength); f.SetValue(c, a); }
						for (int i = 0; i < a.Length; i++)
						{
							if (a.GetValue(i) == null) a.SetValue(Activator.CreateInstance(ft.GetElementType()), i);
							FillFields(a.GetValue(i), ft.GetElementType(), owner, name + i + ".", depth + 1);
						}
					}
				}
		}

		static bool Plain(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsSerializable && t.Assembly != typeof(object).Assembly
				&& !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		static bool IsWindow(Type t)
		{
			for (; t != null; t = t.BaseType) if (t.Name == "WindowBase") return true;
			return false;
		}

		static bool Fits(Type t)
		{
			return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
		}

		static Object Make(GameObject owner, string name, Type type)
		{
			// A prefab part's field of a window type (the game's WindowBase) points to the window
			// that holds the part, as prefabs wire their panels to their window.
			if (IsWindow(type))
				for (Transform up = owner.tr.parent; up != null && up.go.isBlank; up = up.parent)
				{
					Component w = up.go.Find(type);
					if (w != null) return w;
				}
			// A GameObject field named like a prefab (itemPrefab) holds a prefab asset, not a part of
			// the tree: code that clears the owner's children must not destroy it.
			if (type == typeof(GameObject) && name.EndsWith("prefab", StringComparison.OrdinalIgnoreCase))
				return new GameObject(name, true) { isBlank = true, blankDepth = owner.blankDepth + 1 };
			Transform ch = owner.tr.Child(name);
			GameObject g;
			if (ch != null) g = ch.go;
			else
			{
				g = new GameObject(name) { isBlank = true, blankDepth = owner.blankDepth + 1 };
				g.tr.SetParent(owner.tr, false);
			}
			if (type == typeof(GameObject)) return g;
			if (type == typeof(Transform)) return g.tr;
			Component found = g.Find(type);
			if (found != null) return found;
			return g.AddComp(type, g.blankDepth < Depth);
		}
	}
}
