// Stand-in for Unity's Material: holds its texture and colour.
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;

		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			color = source.color;
		}
	}
}
