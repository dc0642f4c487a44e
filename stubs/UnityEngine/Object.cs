// Stand-in for the Unity engine: base of every engine object; destroyed objects compare equal to null.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		internal bool destroyed;
		internal float destroyAt = -1;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = !Alive(a), bn = !Alive(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		internal Object ShallowCopy()
		{
			Object c = (Object)MemberwiseClone();
			c.id = ++nextId;
			c.destroyed = false;
			c.destroyAt = -1;
			return c;
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			float at = Time.time + Math.Max(0f, t);
			if (obj.destroyAt < 0 || at < obj.destroyAt) obj.destroyAt = at;
			Engine.pendingDestroy.Add(obj);
		}
		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		/// <summary>
		/// allowDestroyingAssets is ignored; Unity refuses to destroy assets unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
		/// <summary>
		/// Empty here; in Unity it keeps the object when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
	}
}
