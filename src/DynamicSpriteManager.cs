namespace DynamicAtlas
{
	/// <summary>
	/// Tracks the copies of loaded textures into the dynamic atlas.
	/// </summary>
	public class DynamicSpriteManager
	{
		/// <summary>
		/// True when the sprite's texture (textureName, or the sprite's own) has been copied into
		/// the atlas, so the sprite can be shown: its load is complete and it still shows that texture.
		/// </summary>
		public static bool NotifyBlitComplete(exSprite sprite, string textureName = null)
		{
			if (sprite == null || !sprite.IsLoadComplete())
			{
				return false;
			}
			return textureName == null || textureName == sprite.textureName;
		}
	}
}
