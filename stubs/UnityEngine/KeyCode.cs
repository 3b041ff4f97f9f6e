// Stand-in for Unity's KeyCode: the keys the game asks for (Unity's values).
namespace UnityEngine
{
	public enum KeyCode { None = 0, Return = 13, Escape = 27, Space = 32 }
}
