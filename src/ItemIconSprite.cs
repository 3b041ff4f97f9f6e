using UnityEngine;

/// <summary>
/// A sprite that shows an item's icon.
/// </summary>
public class ItemIconSprite : MonoBehaviour
{
	public void SetSprite(ItemList item)
	{
		throw new System.NotImplementedException();
	}

	public void SetSprite(ItemList item, Vector2 size)
	{
		throw new System.NotImplementedException();
	}

	public void SetImage(string spriteName)
	{
		throw new System.NotImplementedException();
	}

	public void SetImage(string spriteName, Vector2 size)
	{
		throw new System.NotImplementedException();
	}

	public void SetScale(Vector2 size)
	{
		throw new System.NotImplementedException();
	}

	public void SetColor(Color color)
	{
		throw new System.NotImplementedException();
	}
}
