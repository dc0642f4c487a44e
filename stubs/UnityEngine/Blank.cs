// Stand-in for the Unity engine: blank placeholders for art and scene objects that no file or code made.
using System;
using System.Reflection;

namespace UnityEngine
{
	internal static class Blank
	{
		const int ArrayLength = 8;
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
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(HideInInspector), true) || f.IsDefined(typeof(NonSerializedAttribute), true)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					Type ft = f.FieldType;
					if (Fits(ft))
					{
						if (!Object.Alive(f.GetValue(c) as Object)) f.SetValue(c, Make(c.go, f.Name, ft));
					}
					else if (ft.IsArray && Fits(ft.GetElementType()))
					{
						Array a = f.GetValue(c) as Array;
						if (a == null || a.Length == 0) { a = Array.CreateInstance(ft.GetElementType(), ArrayLength); f.SetValue(c, a); }
						for (int i = 0; i < a.Length; i++)
							if (!Object.Alive(a.GetValue(i) as Object)) a.SetValue(Make(c.go, f.Name + i, ft.GetElementType()), i);
					}
				}
		}

		static bool Fits(Type t)
		{
			return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
		}

		static Object Make(GameObject owner, string name, Type type)
		{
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
			return g.AddComp(type, false);
		}
	}
}
