// Stand-in for Unity's TextMesh, Font, TextAlignment and TextAnchor: the text and its settings are held; nothing is drawn.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public float tabSize = 4f;
		public TextAlignment alignment = TextAlignment.Left;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public bool richText = true;
	}

	public class Font : Object
	{
		public Material material;
	}

	public enum TextAlignment { Left = 0, Center = 1, Right = 2 }

	public enum TextAnchor
	{
		UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5,
		LowerLeft = 6, LowerCenter = 7, LowerRight = 8
	}
}
