// Stand-in for the Unity engine: the player loop (Engine.Tick runs one frame), the scene and the stand-in's state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		/// <summary>Every Debug line as "Log: ...", "Warning: ..." or "Error: ...".</summary>
		public static readonly List<string> log = new List<string>();
		public static Action<LogType, string> onLog;
		public static bool echo = true;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static float fixedAcc;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal class Invocation { internal MonoBehaviour owner; internal string method; internal float at, rate; }

		/// <summary>The root objects of the scene.</summary>
		public static GameObject[] sceneRoots { get { return roots.ToArray(); } }

		/// <summary>Runs one frame that lasts the given seconds.</summary>
		public static void Tick(float seconds)
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += seconds;
			Time.time += seconds;
			fixedAcc += seconds;
			// No Time.maximumDeltaTime cap applies here: a long tick runs every fixed step that
			// fits, where Unity limits how many steps one frame catches up.
			while (Time.fixedDeltaTime > 0 && fixedAcc >= Time.fixedDeltaTime)
			{
				fixedAcc -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				// Only behaviours whose Start has run get FixedUpdate, and Start runs after this
				// loop, so a new behaviour first gets FixedUpdate on the next tick; Unity calls
				// Start before the first FixedUpdate.
				ForLive(mb => Call(mb, "FixedUpdate"), true);
			}
			Time.deltaTime = seconds;
			ForLive(mb =>
			{
				if (mb.started) return;
				mb.started = true;
				if (Call(mb, "Start") is IEnumerator e) StartRoutine(mb, e, "Start");
			}, false);
			ForLive(mb => Call(mb, "Update"), true);
			RunRoutines(false);
			RunInvokes();
			ForLive(mb => Call(mb, "LateUpdate"), true);
			RunRoutines(true);
			foreach (Object o in pendingDestroy.ToArray())
				if (!Object.Alive(o)) pendingDestroy.Remove(o);
				else if (o.destroyAt <= Time.time) { pendingDestroy.Remove(o); Guard(() => DestroyNow(o)); }
		}

		/// <summary>Destroys every object and clears time, scene and the stand-in's statics.</summary>
		public static void Reset()
		{
			foreach (GameObject g in roots.ToArray()) Guard(() => DestroyNow(g));
			roots.Clear(); behaviours.Clear(); pendingDestroy.Clear(); routines.Clear(); invokes.Clear();
			Resources.cache.Clear();
			PlayerPrefs.DeleteAll();
			Time.Reset();
			Screen.Reset();
			Random.Reset();
			Input.mousePosition = Vector3.zero;
			fixedAcc = 0;
			quit = false;
			log.Clear();
		}

		/// <summary>Sends OnApplicationPause(paused) to every live behaviour.</summary>
		public static void Pause(bool paused) { ForLive(mb => Call(mb, "OnApplicationPause", paused), false); }

		static void ForLive(Action<MonoBehaviour> act, bool startedOnly)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.enabled && mb.go.activeInHierarchy && (mb.started || !startedOnly)) act(mb);
		}

		static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static object Call(MonoBehaviour mb, string method, params object[] args)
		{
			MethodInfo m = Messages.Exact(mb.GetType(), method, args.Length);
			if (m == null) return null;
			try { return m.Invoke(mb, args.Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			return null;
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || mb.destroyed) return;
			mb.awoken = true;
			behaviours.Add(mb);
			if (mb.go.isBlank && mb.go.blankDepth < Blank.Depth) Blank.FillPending(mb);
			Call(mb, "Awake");
			if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnEnable");
		}

		internal static void ActivationChanged(GameObject g, bool now)
		{
			List<GameObject> changed = new List<GameObject>();
			Changed(g, changed);
			foreach (GameObject o in changed)
			{
				if (o.destroyed) continue;
				foreach (Component c in o.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (now && !mb.awoken) Wake(mb);
					else if (mb.awoken && mb.enabled)
					{
						if (!now) StopRoutines(mb, r => true);
						Call(mb, now ? "OnEnable" : "OnDisable");
					}
				}
			}
		}

		static void Changed(GameObject g, List<GameObject> list)
		{
			list.Add(g);
			foreach (Transform c in g.tr.children.ToArray()) if (c.go.selfActive) Changed(c.go, list);
		}

		internal static List<GameObject> Tree(GameObject g)
		{
			List<GameObject> list = new List<GameObject>();
			Add(g, list);
			return list;
		}
		static void Add(GameObject g, List<GameObject> list)
		{
			list.Add(g);
			foreach (Transform c in g.tr.children.ToArray()) Add(c.go, list);
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			if (o is GameObject g)
			{
				List<GameObject> all = Tree(g);
				if (g.activeInHierarchy)
					foreach (GameObject x in all)
						if (x.activeInHierarchy)
							foreach (Component c in x.components.ToArray())
								if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Call(mb, "OnDisable");
				foreach (GameObject x in all)
					foreach (Component c in x.components.ToArray())
						if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
				foreach (GameObject x in all)
				{
					foreach (Component c in x.components) Forget(c);
					x.destroyed = true;
				}
				if (g.tr.parentTr != null) g.tr.parentTr.children.Remove(g.tr); else roots.Remove(g);
			}
			else if (o is Component c)
			{
				// A Transform is left in place with no message; Unity also refuses to destroy it
				// but logs an error.
				if (c is Transform) return;
				if (c is MonoBehaviour mb && mb.awoken)
				{
					if (mb.enabled && mb.go.activeInHierarchy) Call(mb, "OnDisable");
					Call(mb, "OnDestroy");
				}
				Forget(c);
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				StopRoutines(mb, r => true);
				invokes.RemoveAll(i => i.owner == mb);
			}
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e, string name)
		{
			if (e == null) return null;
			if (owner.destroyed || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, methodName = name };
			c.stack.Push(e);
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in routines.ToArray())
				if (c.owner == owner && which(c)) { c.done = true; routines.Remove(c); }
		}

		static void Step(Coroutine c)
		{
			c.waitFor = null;
			while (!c.done && c.stack.Count > 0)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); moved = false; c.stack.Clear(); }
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator sub) { c.stack.Push(sub); continue; }
				if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
				c.waitFor = y;
				c.readyFrame = Time.frameCount + 1;
				return;
			}
			c.done = true;
			routines.Remove(c);
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done || !routines.Contains(c)) continue;
				object w = c.waitFor;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= c.waitUntil;
				else if (w is Coroutine sub) ready = sub.done;
				else if (w is WWW www) ready = www.isDone;
				else if (w is AsyncOperation op) ready = op.isDone && Time.frameCount >= c.readyFrame;
				else ready = Time.frameCount >= c.readyFrame;
				if (ready) Step(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.at > Time.time) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.rate < 0) invokes.Remove(i);
				else i.at = Math.Max(i.at + i.rate, Time.time + (i.rate > 0 ? 0 : 1e-6f));
				if (Call(i.owner, i.method) == null && Messages.Exact(i.owner.GetType(), i.method, 0) == null)
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		internal static Type FindType(string name, Type baseType, bool anyCase = false)
		{
			string key = baseType.Name + ":" + name + (anyCase ? ":any" : "");
			StringComparison cmp = anyCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			if (types.TryGetValue(key, out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { all = e.Types; }
				foreach (Type t in all)
					if (t != null && (string.Equals(t.Name, name, cmp) || string.Equals(t.FullName, name, cmp)) && baseType.IsAssignableFrom(t) && !t.IsAbstract)
					{
						found = t;
						break;
					}
				if (found != null) break;
			}
			if (found != null) types[key] = found;
			return found;
		}

		internal static GameObject FindOrMake(string path)
		{
			string[] segs = path.Trim('/').Split('/');
			GameObject start = null;
			bool anyInactive = false;
			if (path.StartsWith("/"))
			{
				foreach (GameObject r in roots) if (!r.destroyed && r.name == segs[0]) { start = r; break; }
			}
			else
			{
				foreach (GameObject r in roots.ToArray())
				{
					foreach (GameObject g in Tree(r))
						if (g.name == segs[0])
						{
							if (g.activeInHierarchy) { start = g; break; }
							anyInactive = true;
						}
					if (start != null) break;
				}
			}
			if (start == null)
			{
				if (anyInactive || IsOwnPrefab(segs[0])) return null;
				start = new GameObject(segs[0]) { isBlank = true };
			}
			if (segs.Length == 1) return start;
			return FindOrMake(start.tr, string.Join("/", segs, 1, segs.Length - 1)).go;
		}

		/// <summary>A window or scene is a prefab of its own that the game opens itself, not art inside another: no find makes it up.</summary>
		static bool IsOwnPrefab(string name)
		{
			for (Type t = Resources.PrefabClass(name); t != null; t = t.BaseType)
				if (t.Name == "NGUI_windowBase" || t.Name == "SceneBase") return true;
			return false;
		}

		internal static Transform FindOrMake(Transform from, string path)
		{
			Transform t = from;
			foreach (string s in path.Split('/'))
			{
				if (s.Length == 0) continue;
				Transform c = t.Child(s);
				if (c == null && IsOwnPrefab(s)) return null;
				if (c == null)
				{
					GameObject g = new GameObject(s) { isBlank = true };
					g.tr.SetParent(t, false);
					c = g.tr;
				}
				t = c;
			}
			return t;
		}
	}
}
