// Stand-in for the Unity engine: Instantiate, a copy of an object tree whose references into the tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is GameObject g ? g : original is Component c ? c.go : null;
			if (src == null) return original.ShallowCopy();
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> copies = new List<Component>();
			GameObject root = Copy(src, null, map, copies);
			root.name = src.name + "(Clone)";
			Engine.roots.Add(root);
			if (pos.HasValue) { root.tr.localPosition = pos.Value; root.tr.localRotation = rot.Value; }
			foreach (Component copy in copies) Remap(copy, map);
			if (root.activeInHierarchy)
				foreach (GameObject x in Engine.Tree(root))
					if (x.activeInHierarchy)
						foreach (Component comp in x.components.ToArray()) Engine.Wake(comp);
			return (Object)map[original];
		}

		static GameObject Copy(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> copies)
		{
			GameObject g = (GameObject)src.ShallowCopy();
			g.isTemplate = false;
			// A copy of a blank prefab is a whole blank prefab: its depth counts from the copy.
			if (g.isBlank) g.blankDepth = parent == null ? 0 : parent.go.blankDepth + 1;
			g.components = new List<Component>();
			map[src] = g;
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				Component cc = (Component)c.ShallowCopy();
				Fresh(cc);
				cc.go = g;
				if (cc is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
				if (cc is Transform t) { g.tr = t; t.parentTr = parent; t.children = new List<Transform>(); }
				else copies.Add(cc);
				map[c] = cc;
				g.components.Add(cc);
			}
			foreach (Transform ch in src.tr.children)
				if (!ch.go.destroyed) g.tr.children.Add(Copy(ch.go, g.tr, map, copies).tr);
			return g;
		}

		/// <summary>As Unity builds a copy, a new instance given the serialised fields: the others get the values a new instance has.</summary>
		static void Fresh(Component copy)
		{
			object fresh = null;
			for (Type t = copy.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
					if (!f.IsLiteral && !Serialised(f))
						f.SetValue(copy, f.GetValue(fresh ?? (fresh = Activator.CreateInstance(copy.GetType(), true))));
		}

		static bool Serialised(FieldInfo f)
		{
			return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), true)
				&& Kept(f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 ? f.FieldType.GetElementType()
					: f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : f.FieldType);
		}

		/// <summary>A type Unity serialises: a primitive, enum, string, engine type, or a [Serializable] class or struct of the game's.</summary>
		static bool Kept(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == typeof(Object).Assembly || typeof(Object).IsAssignableFrom(t)
				|| (t.IsSerializable && t.Assembly != typeof(object).Assembly && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t));
		}

		/// <summary>
		/// References held inside a [Serializable] plain class, or in an array of such classes, are
		/// left pointing at the original in this stub, unlike Unity, which points them at the
		/// copies as well.
		/// </summary>
		static void Remap(Component c, Dictionary<object, object> map)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Flags))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					object v = f.GetValue(c);
					if (v == null) continue;
					if (v is Object && map.TryGetValue(v, out object n)) f.SetValue(c, n);
					else if (v is Array a && typeof(Object).IsAssignableFrom(f.FieldType.GetElementType()))
					{
						Array b = (Array)a.Clone();
						for (int i = 0; i < b.Length; i++)
							if (b.GetValue(i) is object e && map.TryGetValue(e, out object m)) b.SetValue(m, i);
						f.SetValue(c, b);
					}
					else if (v is IList l && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)
						&& typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
					{
						IList b = (IList)Activator.CreateInstance(f.FieldType);
						foreach (object e in l) b.Add(e != null && map.TryGetValue(e, out object m) ? m : e);
						f.SetValue(c, b);
					}
				}
		}
	}
}
