using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists the islands the player can move to ("DialogMoveFriendIsland"): the own island first, then
/// the friends' islands from the server. A tap on a friend's island opens its menu (visit, remove).
/// </summary>
public class MoveFriendIslandDialog : DialogBase
{
	const string LIST_API = "/friend/list";

	/// <summary>
	/// Answer of the friend list: the own island, its fireworks and the friends' islands.
	/// </summary>
	[System.Serializable]
	public class FriendListModel : ErrorResponseModel
	{
		public FriendListInfoModel my;
		public FireworksInfoModel myFireworks;
		public List<FriendListInfoModel> list;
	}

	// An inactive icon of the view, copied for each island.
	[SerializeField] FriendIslandIcon m_IconTemplate;
	[SerializeField] Transform m_ListRoot;
	[SerializeField] float m_IconSpacing = 140f;

	static FriendIslandIcon m_MyIslandIcon;
	List<FriendIslandIcon> m_Icons = new List<FriendIslandIcon>();
	bool m_IsController;

	/// <summary>
	/// The icon of the player's own island in the list.
	/// </summary>
	public static FriendIslandIcon GetMyIsland()
	{
		return m_MyIslandIcon;
	}

	/// <summary>
	/// Fills the list; isController: opened by the game (back from a friend's island) rather than by a tap.
	/// </summary>
	public void OpenDialog(UIController controller, bool isController)
	{
		m_IsController = isController;
		gameObject.SetActive(true);
		LoadList();
	}

	/// <summary>
	/// Asks the server for the islands and shows them.
	/// </summary>
	void LoadList()
	{
		Singleton<HTTPRequest2>.I.RequestAPI<FriendListModel>(LIST_API, null, result =>
		{
			if (result.IsError())
			{
				UIController.OpenNetworkErrorDialog(result.error);
				return;
			}
			FriendIslandController.SetMyIslandFireworks(result.myFireworks);
			if (result.my != null && result.my.friendDetail != null && PlayerController.sInstance != null)
			{
				PlayerController.sInstance.m_MyIslandInfo = result.my;
			}
			ShowList(result.my, result.list ?? new List<FriendListInfoModel>());
		});
	}

	void ShowList(FriendListInfoModel my, List<FriendListInfoModel> friends)
	{
		ClearList();
		m_MyIslandIcon = AddIcon(my);
		m_MyIslandIcon.SetupIconOnly(my, m_IsController);
		m_MyIslandIcon.SetFireworks(FriendIslandController.GetMyIslandFireworks());
		foreach (FriendListInfoModel friend in friends)
		{
			AddIcon(friend).Setup(friend);
		}
	}

	FriendIslandIcon AddIcon(FriendListInfoModel model)
	{
		FriendIslandIcon icon = Instantiate(m_IconTemplate) as FriendIslandIcon;
		icon.transform.parent = m_ListRoot;
		icon.transform.localPosition = new Vector3(0f, -m_IconSpacing * m_Icons.Count, 0f);
		icon.transform.localScale = Vector3.one;
		icon.gameObject.SetActive(true);
		m_Icons.Add(icon);
		return icon;
	}

	void ClearList()
	{
		foreach (FriendIslandIcon icon in m_Icons)
		{
			if (icon != null)
			{
				Destroy(icon.gameObject);
			}
		}
		m_Icons.Clear();
		m_MyIslandIcon = null;
	}

	public override void ButtonReleased(ButtonManager iButton)
	{
		switch (iButton.name)
		{
			case "CloseButton":
				UIController.CloseDialog(name, null);
				break;
			case "IslandButton":
				FriendIslandIcon icon = iButton.GetComponentInParent<FriendIslandIcon>();
				if (icon != null && icon.Model != null && icon.Model.friendDetail != null)
				{
					OpenIslandMenu(icon.Model);
				}
				break;
		}
	}

	/// <summary>
	/// The menu of a friend's island: visit it, or remove it (the list then reloads).
	/// </summary>
	void OpenIslandMenu(FriendListInfoModel model)
	{
		FriendListDetailModel detail = model.friendDetail;
		FriendIslandMenuDialog.SetUp(model, () =>
		{
			FriendIslandController.MoveIsland(detail.userId.ToString(), detail);
		}, LoadList);
		UIController.OpenDialog("DialogFriendIslandMenu");
	}

	protected override void Opened()
	{
		CheckTouch();
	}

	protected override void FinishClose()
	{
		gameObject.SetActive(false);
		ClearList();
	}
}
