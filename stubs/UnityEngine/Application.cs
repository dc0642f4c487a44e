// Stand-in for the Unity engine: the running player (desktop, not Android; data from the project's Assets folder).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		static string data;

		public static bool isPlaying { get { return true; } }
		// The editor value: ResourceManager only resolves StreamingAssets paths on editor and phone platforms.
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsEditor; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string dataPath
		{
			get
			{
				if (data == null) data = Environment.GetEnvironmentVariable("UNITY_ASSETS") ?? Up(Directory.GetCurrentDirectory()) ?? Up(AppContext.BaseDirectory) ?? Path.GetFullPath("Assets");
				return data;
			}
		}
		static string Up(string dir)
		{
			for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "Assets"))) return Path.Combine(d.FullName, "Assets").Replace('\\', '/');
			return null;
		}
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
		public static string persistentDataPath
		{
			get
			{
				string p = (Environment.GetEnvironmentVariable("UNITY_PERSISTENT") ?? Path.Combine(Path.GetTempPath(), "unity-standin-persistent")).Replace('\\', '/');
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static void Quit()
		{
			Engine.quit = true;
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray()) if (!mb.destroyed) Engine.Call(mb, "OnApplicationQuit");
		}
	}
}
