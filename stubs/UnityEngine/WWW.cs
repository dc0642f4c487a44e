// Stand-in for the Unity engine: a download; file URLs and paths are read for real, there is no network.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		byte[] data = new byte[0];

		public string url { get; private set; }
		public string error { get; private set; }
		/// <summary>
		/// The read happens in the constructor, so the request is done at once; Unity's WWW
		/// completes asynchronously.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public AssetBundle assetBundle { get { return null; } }
		public byte[] bytes { get { return data; } }
		public string text
		{
			get
			{
				int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(data, skip, data.Length - skip);
			}
		}

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
			{
				error = "no network";
				return;
			}
			string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
			try { data = File.ReadAllBytes(path); }
			catch (Exception e) { error = e.Message; }
		}

		public void Dispose() { }
	}
}
