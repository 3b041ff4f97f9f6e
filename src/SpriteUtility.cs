using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sets item and named sprites on ex2D sprites. An item's sprite is named "Item" + its 4-digit object id
/// (e.g. "Item0930"). Names are looked up in the sprite's own atlas, then in GameController's item atlases;
/// a name found in none leaves the sprite blank (no element) but named, so what it should show is known.
/// </summary>
public class SpriteUtility
{
	/// <summary>
	/// Where a sprite was found in the atlases.
	/// </summary>
	public class SpriteInfo
	{
		public exAtlas atlas;
		public int index;
	}

	/// <summary>
	/// The sprite of that name in the item atlases, or null.
	/// </summary>
	public static SpriteInfo SearchAtlas(string spriteName)
	{
		return Find(null, spriteName);
	}

	public static void SetItemSprite(exSprite sprite, ItemList item)
	{
		SetItemSprite(sprite, item, ItemMaterialType.Default);
	}

	public static void SetItemSprite(exSprite sprite, ItemList item, ItemMaterialType materialType)
	{
		SetSpriteFromName(sprite, GetItemSpriteName(item), materialType);
	}

	public static void SetItemDynamicSprite(exSprite sprite, ItemList item, DynamicAtlas.ResourceLoader.PRIORITY priority)
	{
		sprite.SetDynamicSpritePriority(priority);
		SetItemSprite(sprite, item, ItemMaterialType.Default);
	}

	public static void SetSpriteFromName(exSprite sprite, string spriteName)
	{
		SetSpriteFromName(sprite, spriteName, ItemMaterialType.Default);
	}

	/// <summary>
	/// Default is the only material: the sprite of the name as it is.
	/// </summary>
	public static void SetSpriteFromName(exSprite sprite, string spriteName, ItemMaterialType materialType)
	{
		if (sprite == null)
		{
			return;
		}
		SpriteInfo info = Find(sprite.atlas, spriteName);
		if (info != null)
		{
			sprite.SetSprite(info.atlas, info.index);
			return;
		}
		sprite.index = -1;
		sprite.textureGUID = null;
		sprite.textureName = spriteName;
	}

	/// <summary>
	/// The item whose sprite has that name ("Item0930", "item0930_single"), or NONE.
	/// </summary>
	public static ItemList GetItemFromSpriteName(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName) || !spriteName.ToLowerInvariant().StartsWith("item"))
		{
			return ItemList.NONE;
		}
		int end = 4;
		while (end < spriteName.Length && char.IsDigit(spriteName[end]))
		{
			end++;
		}
		int objectId;
		if (end == 4 || !int.TryParse(spriteName.Substring(4, end - 4), out objectId))
		{
			return ItemList.NONE;
		}
		ItemListParam table = ItemTable();
		if (table != null && table.Param != null)
		{
			foreach (ItemListParam.InnerClass row in table.Param)
			{
				if (row != null && row.ObjectId == objectId)
				{
					return row.ObjectName;
				}
			}
			return ItemList.NONE;
		}
		return System.Enum.IsDefined(typeof(ItemList), objectId) ? (ItemList)objectId : ItemList.NONE;
	}

	/// <summary>
	/// Shows each sprite once its dynamic load has completed (they wait hidden) and drops it from the list.
	/// </summary>
	public static void RendererEnabledIfLoadCompleted(List<exSprite> sprites)
	{
		for (int i = sprites.Count - 1; i >= 0; i--)
		{
			exSprite sprite = sprites[i];
			if (sprite == null)
			{
				sprites.RemoveAt(i);
				continue;
			}
			if (!sprite.IsLoadComplete())
			{
				continue;
			}
			sprite.gameObject.SetActive(true);
			Renderer renderer = sprite.GetComponent<Renderer>();
			if (renderer != null)
			{
				renderer.enabled = true;
			}
			sprites.RemoveAt(i);
		}
	}

	static string GetItemSpriteName(ItemList item)
	{
		int objectId = (int)item;
		ItemListParam table = ItemTable();
		if (table != null && table.Param != null && objectId >= 0 && objectId < table.Param.Length && table.Param[objectId] != null)
		{
			objectId = table.Param[objectId].ObjectId;
		}
		return "Item" + objectId.ToString("D4");
	}

	static ItemListParam ItemTable()
	{
		return GameController.sInstance != null ? GameController.sInstance.m_ItemList : null;
	}

	static SpriteInfo Find(exAtlas first, string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName))
		{
			return null;
		}
		if (first != null)
		{
			int index = first.GetIndexByName(spriteName);
			if (index >= 0)
			{
				return new SpriteInfo { atlas = first, index = index };
			}
		}
		if (GameController.sInstance != null && GameController.sInstance.itemAtlasList != null)
		{
			foreach (exAtlas atlas in GameController.sInstance.itemAtlasList)
			{
				int index = atlas != null ? atlas.GetIndexByName(spriteName) : -1;
				if (index >= 0)
				{
					return new SpriteInfo { atlas = atlas, index = index };
				}
			}
		}
		return null;
	}
}
