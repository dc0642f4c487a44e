// Stand-in for the Unity engine: assets under Assets/Resources; missing art and prefabs load as blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>Loaded assets by path; as in Unity, a path names its asset in any case.</summary>
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] textExts = { ".txt", ".xml", ".json", ".bytes", ".csv", "" };
		static readonly string[] imageExts = { ".png", ".jpg" };
		/// <summary>Prefab names whose component class is named otherwise.</summary>
		public static readonly Dictionary<string, string> prefabClasses = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "WindowArmy", "windowReadyFight" }, { "WindowBattle", "BattleWindow" }, { "WindowMail_SEEFIGHT", "WindowMail_seefight" },
			{ "WindowAthletic_SeeFight", "WindowAthletics_SeeFight" }, { "WindowTips", "Tips" }, { "WindowGiftPackTips", "GiftTips" },
			{ "WorldGlass", "WorldGlassRandom" },
		};
		/// <summary>Prefab names whose tag is not the name (the tag the game's code looks for).</summary>
		public static readonly Dictionary<string, string> prefabTags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
		{
			{ "WindowBeginnerGuide", "windowbeginguide" },
		};

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			if (cache.TryGetValue(key, out Object found) && Object.Alive(found)) return found;
			found = Make(path, type);
			if (found != null) cache[key] = found;
			return found;
		}

		static Object Make(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			string file = Application.dataPath + "/Resources/" + path;
			if (type == typeof(Object) || type == typeof(TextAsset))
				foreach (string ext in textExts)
					if (File.Exists(file + ext)) return new TextAsset(name, File.ReadAllBytes(file + ext));
			if (type == typeof(Object) || typeof(Texture).IsAssignableFrom(type))
				foreach (string ext in imageExts)
					if (File.Exists(file + ext)) return new Texture2D { name = name };
			if (type == typeof(Object) || type == typeof(GameObject)) return Prefab(path, name);
			if (typeof(Component).IsAssignableFrom(type)) return Prefab(path, name).GetComponent(type);
			if (type == typeof(TextAsset) || type.IsAbstract) return null;
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			return blank;
		}

		static GameObject Prefab(string path, string name)
		{
			string key = path + "|" + typeof(GameObject).FullName;
			if (cache.TryGetValue(key, out Object o) && Object.Alive(o)) return (GameObject)o;
			string tag;
			if (!prefabTags.TryGetValue(name, out tag)) tag = name;
			GameObject g = new GameObject(name, true) { isBlank = true, tag = tag };
			cache[key] = g;
			Type t = PrefabClass(name);
			if (t != null) g.AddComponent(t);
			return g;
		}

		/// <summary>The component class of a blank prefab: named like the prefab, in any case, unless the map names another.</summary>
		internal static Type PrefabClass(string name)
		{
			string cls;
			if (!prefabClasses.TryGetValue(name, out cls)) cls = name;
			return Engine.FindType(cls, typeof(MonoBehaviour)) ?? Engine.FindType(cls, typeof(MonoBehaviour), true);
		}

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
