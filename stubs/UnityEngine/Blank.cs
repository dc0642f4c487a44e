// Stand-in for the Unity engine: blank placeholders for art and scene objects that no file or code made.
using System;
using System.Reflection;

namespace UnityEngine
{
	internal static class Blank
	{
		const int ArrayLength = 8;
		/// <summary>Blank objects this deep (window, field, field, field) get their own fields filled.</summary>
		internal const int Depth = 4;
		/// <summary>Array fields whose prefab holds another number of elements ("Class.field").</summary>
		public static readonly System.Collections.Generic.Dictionary<string, int> arrayLengths = new System.Collections.Generic.Dictionary<string, int>
		{
			{ "WindowSign1.items", 7 },
			// the twelve squads of a battle, six a side
			{ "BattleWindow.lifePos", 12 },
			{ "BattleWindow.lifeLabels", 12 },
			{ "BattleWindow.typeLabels", 12 },
		};
		/// <summary>Fields whose object the prefab places beside the owner, not under it ("Class.field"):
		/// the owner clears its own children.</summary>
		public static readonly System.Collections.Generic.HashSet<string> besideOwner = new System.Collections.Generic.HashSet<string>
		{
			"DietScrollerV.panel",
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
						GameObject at = besideOwner.Contains(t.Name + "." + f.Name) && owner.tr.parent != null ? owner.tr.parent.go : owner;
						if (!Object.Alive(f.GetValue(c) as Object)) f.SetValue(c, Make(at, name, ft));
					}
					else if (ft.IsArray && Fits(ft.GetElementType()))
					{
						Array a = f.GetValue(c) as Array;
						int n;
						if (!arrayLengths.TryGetValue(t.Name + "." + f.Name, out n)) n = ArrayLength;
						if (a == null || a.Length == 0) { a = Array.CreateInstance(ft.GetElementType(), n); f.SetValue(c, a); }
						for (int i = 0; i < a.Length; i++)
							if (!Object.Alive(a.GetValue(i) as Object)) a.SetValue(Make(owner, name + i, ft.GetElementType()), i);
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
