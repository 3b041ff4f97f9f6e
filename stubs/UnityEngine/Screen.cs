// Stand-in for Unity's Screen: the size the host sets (landscape 1136x640 unless set), as the game's cameras read it.
namespace UnityEngine
{
	public static class Screen
	{
		static int sWidth = 1136, sHeight = 640;

		public static int width { get { return sWidth; } }
		public static int height { get { return sHeight; } }

		/// Unity's call; the host uses it to set the screen size.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			sWidth = width;
			sHeight = height;
		}
	}
}
