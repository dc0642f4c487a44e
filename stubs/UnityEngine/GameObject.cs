// Stand-in for the Unity engine: a scene object holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool selfActive = true;
		internal bool isTemplate;
		public bool isBlank;
		internal int blankDepth;
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool template)
		{
			this.name = name;
			isTemplate = template;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (!template) Engine.roots.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!selfActive || destroyed) return false;
				Transform p = tr.parentTr;
				return p == null ? !isTemplate : p.go.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			bool was = activeInHierarchy;
			selfActive = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.ActivationChanged(this, now);
		}

		/// <summary>
		/// An undefined tag just gives false here; Unity logs an error for a tag that is not
		/// defined.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className, typeof(Component));
			if (t == null) { Debug.LogError("AddComponent: no component class named " + className); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type type) { return AddComp(type, true); }
		internal Component AddComp(Type type, bool fill)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (isBlank && fill) Blank.Fill(c);
			else if (isBlank) c.fillPending = true;
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		internal Component Find(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(Type type)
		{
			Component c = Find(type);
			// A blank object answers a request for a missing concrete component by adding one,
			// where Unity returns null.
			if (c == null && isBlank && !destroyed && !type.IsAbstract && typeof(Component).IsAssignableFrom(type) && type != typeof(Transform)) c = AddComponent(type);
			else if (c != null && isBlank) Blank.FillPending(c);
			return c;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			Type t = Engine.FindType(type, typeof(Component));
			return t == null ? null : GetComponent(t);
		}
		public Component[] GetComponents(Type type) { return components.FindAll(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = Find(type);
			if (c != null) return c;
			foreach (Transform ch in tr.children.ToArray())
			{
				c = ch.go.GetComponentInChildren(type);
				if (c != null) return c;
			}
			// A blank object answers as GetComponent does: with a blank component added at first request.
			return isBlank ? GetComponent(type) : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(type, includeInactive, list);
			return list.ToArray();
		}
		void Collect(Type type, bool includeInactive, List<Component> list)
		{
			if (destroyed || (!includeInactive && !activeInHierarchy)) return;
			list.AddRange(GetComponents(type));
			foreach (Transform ch in tr.children.ToArray()) ch.go.Collect(type, includeInactive, list);
		}
		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = tr; t != null; t = t.parentTr)
				if (t.go.activeInHierarchy && t.go.Find(typeof(T)) is T c) return c;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject g in Engine.Tree(this))
				if (g.activeInHierarchy) any |= Messages.Send(g, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// A plain name that matches nothing gives a new blank object here rather than Unity's
		/// null; see Engine.FindOrMake.
		/// </summary>
		public static GameObject Find(string name) { return Engine.FindOrMake(name); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>
		/// A tag that is not defined just gives an empty array here; Unity throws for an undefined
		/// tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject root in Engine.roots.ToArray())
				foreach (GameObject g in Engine.Tree(root))
					if (g.tag == tag && g.activeInHierarchy) list.Add(g);
			return list.ToArray();
		}
	}
}
