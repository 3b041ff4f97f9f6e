using UnityEngine;

/// <summary>
/// Fills the harvest popup (UIController.m_HarvestPopUp): of its seed icons (children named after
/// the crops) it shows those unlocked at the player's level, in a row.
/// </summary>
public class HarvestPopUpHelper : MonoBehaviour
{
	/// <summary>
	/// Where the first icon sits and the step to the next.
	/// </summary>
	public Vector3 m_FirstPosition = new Vector3(-110f, 110f, -1f);
	public Vector3 m_Step = new Vector3(110f, 0f, 0f);

	public void SetUI()
	{
		Arrange(transform, ShopType.FIELD, m_FirstPosition, m_Step);
	}

	/// <summary>
	/// Shows the children of popup that are items of shopType unlocked at the player's level, one
	/// step apart from first; hides the other item children.
	/// </summary>
	internal static void Arrange(Transform popup, ShopType shopType, Vector3 first, Vector3 step)
	{
		int level = PlayerController.GetLevel();
		int n = 0;
		foreach (Transform child in popup)
		{
			ItemListParam.InnerClass param;
			if (!GameController.TryGetItemByName(child.name, out param) || param.ShopType != shopType)
			{
				continue;
			}
			bool show = param.UnLockLevel <= level;
			child.gameObject.SetActive(show);
			if (show)
			{
				child.localPosition = first + step * n;
				n++;
			}
		}
	}
}
