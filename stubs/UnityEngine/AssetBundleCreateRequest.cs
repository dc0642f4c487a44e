// Stand-in for the Unity engine: the request that makes an AssetBundle from bytes.
namespace UnityEngine
{
	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}
}
