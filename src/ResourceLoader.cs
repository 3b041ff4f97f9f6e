namespace DynamicAtlas
{
	/// <summary>
	/// Loads the textures of dynamic sprites in the order of their priority.
	/// </summary>
	public class ResourceLoader
	{
		/// <summary>
		/// Load priority, from the least to the most urgent. MAX is the highest valid value.
		/// </summary>
		public enum PRIORITY
		{
			LOW,			// preloading, not on screen yet
			STANDARD,		// ordinary loads, e.g. the texture download
			HIGH,			// icons about to be shown
			VISIBLE,		// on screen now
			CURRENT,		// the item the player is looking at
			HIGHEST,		// a load the screen is waiting for
			IMMEDIATELY,	// loaded at once, ahead of the queue
			MAX = IMMEDIATELY,
		}
	}
}
