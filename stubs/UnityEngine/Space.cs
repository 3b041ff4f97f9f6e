// Stand-in for Unity's Space (Transform.Translate).
namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }
}
