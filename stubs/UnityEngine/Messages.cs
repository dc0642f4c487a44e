// Stand-in for the Unity engine: finds and calls script methods by name (life-cycle calls, SendMessage, Invoke).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, MethodInfo> cache = new Dictionary<string, MethodInfo>();

		internal static MethodInfo Exact(Type type, string name, int argc)
		{
			string key = type.AssemblyQualifiedName + "|" + name + "|" + argc;
			if (cache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
			cache[key] = found;
			return found;
		}

		internal static MethodInfo Method(Type type, string name, object value)
		{
			MethodInfo one = Exact(type, name, 1);
			if (value != null && one != null && one.GetParameters()[0].ParameterType.IsInstanceOfType(value)) return one;
			return Exact(type, name, 0) ?? one;
		}

		internal static bool Send(GameObject g, string name, object value)
		{
			bool any = false;
			if (!g.activeInHierarchy) return false;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed) continue;
				MethodInfo m = Method(c.GetType(), name, value);
				if (m == null) continue;
				any = true;
				object[] args = null;
				if (m.GetParameters().Length == 1)
				{
					Type pt = m.GetParameters()[0].ParameterType;
					args = new object[] { value != null && pt.IsInstanceOfType(value) ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
				}
				try { m.Invoke(c, args); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			}
			return any;
		}
	}
}
