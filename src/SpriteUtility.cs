using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sets item and named sprites on ex2D sprites.
/// </summary>
public class SpriteUtility
{
	/// <summary>
	/// Where a sprite was found in the atlases.
	/// </summary>
	public class SpriteInfo
	{
	}

	/// <summary>
	/// The sprite of that name in the atlases, or null.
	/// </summary>
	public static SpriteInfo SearchAtlas(string spriteName)
	{
		throw new System.NotImplementedException();
	}

	public static void SetItemSprite(exSprite sprite, ItemList item)
	{
		throw new System.NotImplementedException();
	}

	public static void SetItemSprite(exSprite sprite, ItemList item, ItemMaterialType materialType)
	{
		throw new System.NotImplementedException();
	}

	public static void SetItemDynamicSprite(exSprite sprite, ItemList item, DynamicAtlas.ResourceLoader.PRIORITY priority)
	{
		throw new System.NotImplementedException();
	}

	public static void SetSpriteFromName(exSprite sprite, string spriteName)
	{
		throw new System.NotImplementedException();
	}

	public static void SetSpriteFromName(exSprite sprite, string spriteName, ItemMaterialType materialType)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// The item whose sprite has that name.
	/// </summary>
	public static ItemList GetItemFromSpriteName(string spriteName)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Turns each sprite's renderer on once its dynamic load has completed.
	/// </summary>
	public static void RendererEnabledIfLoadCompleted(List<exSprite> sprites)
	{
		throw new System.NotImplementedException();
	}
}
