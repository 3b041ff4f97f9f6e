using UnityEngine;

/// <summary>
/// Base of the shop item rows: sets the small option sprites next to an item's icon.
/// </summary>
public class ShopIconHelper : MonoBehaviour
{
	/// <summary>
	/// Shows the option sprites that go with item over its icon: option i is the sprite named after
	/// the icon's sprite with "_option" + i, placed and scaled as the icon; options the atlas has no
	/// sprite for are hidden.
	/// </summary>
	protected void ItemIconOptionCheck(exSprite[] options, exSprite icon, ItemList item, ShopIconHelper helper)
	{
		if (options == null)
		{
			return;
		}
		string baseName = (icon != null && !string.IsNullOrEmpty(icon.textureName)) ? icon.textureName : item.ToString();
		for (int i = 0; i < options.Length; i++)
		{
			exSprite option = options[i];
			if (option == null)
			{
				continue;
			}
			string name = baseName + "_option" + i;
			bool has = item != ItemList.NONE && SpriteUtility.SearchAtlas(name) != null;
			option.gameObject.SetActive(has);
			if (!has)
			{
				continue;
			}
			SpriteUtility.SetSpriteFromName(option, name);
			if (icon != null)
			{
				option.transform.position = icon.transform.position + new Vector3(0f, 0f, -0.1f);
				option.scale = icon.scale;
			}
			Renderer renderer = option.GetComponent<Renderer>();
			if (renderer != null)
			{
				renderer.enabled = true;
			}
		}
	}
}
