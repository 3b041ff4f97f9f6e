/// <summary>
/// Material variant of an item sprite (SpriteUtility).
/// </summary>
public enum ItemMaterialType
{
	Default,
}
