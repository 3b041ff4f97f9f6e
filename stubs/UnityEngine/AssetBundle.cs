// Stand-in for Unity's AssetBundle: holds the downloaded bytes; it has no assets to load.
namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public readonly byte[] bytes;

		public AssetBundle(byte[] bytes) { this.bytes = bytes ?? new byte[0]; }

		public bool Contains(string name) { return false; }
		public Object LoadAsset(string name) { return null; }
		/// The bundle is gone afterwards (it equals null).
		public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
	}
}
