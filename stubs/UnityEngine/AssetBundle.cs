// Stand-in for the Unity engine: a bundle of assets; the stand-in's bundles hold nothing.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object mainAsset { get { return null; } }

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			return new AssetBundleCreateRequest { assetBundle = new AssetBundle() };
		}
		public Object Load(string name) { return null; }
		public Object Load(string name, Type type) { return null; }
		public AsyncOperation LoadAsync(string name, Type type) { return new AsyncOperation(); }
		public bool Contains(string name) { return false; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
