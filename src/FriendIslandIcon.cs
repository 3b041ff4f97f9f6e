using UnityEngine;

/// <summary>
/// The icon of an island in the friend lists: its name, its likes and the fireworks set on it. In the
/// move dialog's list a tap on it (its "IslandButton") opens the island's menu.
/// </summary>
public class FriendIslandIcon : MonoBehaviour
{
	[SerializeField] TextMeshHelper m_NameText;
	[SerializeField] TextMeshHelper m_LikeText;
	[SerializeField] GameObject m_Fireworks;
	// The button that opens the island's menu; not shown on an icon only.
	[SerializeField] GameObject m_Button;

	/// <summary>
	/// The island shown.
	/// </summary>
	public FriendListInfoModel Model { get; private set; }

	/// <summary>
	/// Shows the island without the button; isController: the icon belongs to the player's own island.
	/// </summary>
	public void SetupIconOnly(FriendListInfoModel model, bool isController)
	{
		Setup(model);
		if (m_Button != null)
		{
			m_Button.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the island with its button.
	/// </summary>
	public void Setup(FriendListInfoModel model)
	{
		Model = model;
		FriendListDetailModel detail = model != null ? model.friendDetail : null;
		if (m_NameText != null)
		{
			m_NameText.SetText(detail != null && detail.name != null ? detail.name : string.Empty);
		}
		if (m_LikeText != null)
		{
			m_LikeText.SetText(detail != null ? string.Format(GameString.GetString("FRIEND_ISLAND_POINT_TEXT"), detail.likeCount) : string.Empty);
		}
		if (m_Button != null)
		{
			m_Button.SetActive(true);
		}
	}

	/// <summary>
	/// Shows the fireworks while they are on.
	/// </summary>
	public void SetFireworks(FireworksInfoModel fireworks)
	{
		if (m_Fireworks != null)
		{
			m_Fireworks.SetActive(fireworks != null && fireworks.on);
		}
	}
}
