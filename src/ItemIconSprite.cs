using UnityEngine;

/// <summary>
/// A sprite that shows an item's icon (the exSprite on the same object), fitted into a box of a
/// given size.
/// </summary>
public class ItemIconSprite : MonoBehaviour
{
	exSprite m_Sprite;
	Vector2 m_Size = Vector2.zero;

	exSprite Sprite
	{
		get
		{
			if (m_Sprite == null)
			{
				m_Sprite = GetComponent<exSprite>();
			}
			return m_Sprite;
		}
	}

	public void SetSprite(ItemList item)
	{
		if (Sprite == null)
		{
			return;
		}
		SpriteUtility.SetItemSprite(Sprite, item);
		Sprite.LoadDynamicSprite();
		Fit();
	}

	public void SetSprite(ItemList item, Vector2 size)
	{
		m_Size = size;
		SetSprite(item);
	}

	public void SetImage(string spriteName)
	{
		if (Sprite == null)
		{
			return;
		}
		SpriteUtility.SetSpriteFromName(Sprite, spriteName);
		Sprite.LoadDynamicSprite();
		Fit();
	}

	public void SetImage(string spriteName, Vector2 size)
	{
		m_Size = size;
		SetImage(spriteName);
	}

	/// <summary>
	/// Fits the icon into a box of size (pixels), keeping its proportions.
	/// </summary>
	public void SetScale(Vector2 size)
	{
		m_Size = size;
		Fit();
	}

	public void SetColor(Color color)
	{
		if (Sprite != null)
		{
			Sprite.color = color;
		}
	}

	void Fit()
	{
		if (Sprite == null || m_Size == Vector2.zero || Sprite.width <= 0f || Sprite.height <= 0f)
		{
			return;
		}
		float s = Mathf.Min(m_Size.x / Sprite.width, m_Size.y / Sprite.height);
		Sprite.scale = new Vector2(s, s);
	}
}
