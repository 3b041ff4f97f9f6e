using System.Collections.Generic;

/// <summary>
/// The present box: the presents, the result of an accept, and the player's gold.
/// </summary>
[System.Serializable]
public class PresentListModel : ErrorResponseModel
{
	public List<PresentDetailModel> list;
	public PresentListModel.AcceptList acceptList;
	public PresentListModel.My my;

	/// <summary>
	/// Result of accepting presents.
	/// </summary>
	[System.Serializable]
	public class AcceptList
	{
		public List<int> acceptedIds;
		public List<int> acceptClientIds;
		public List<AcceptItemNumModel> typeAcceptedNumMap;
		public List<AcceptItemNumModel> typeAcceptClientNumMap;
		public List<PresentDetailModel> nextPresents;
	}

	/// <summary>
	/// The player's server-side values.
	/// </summary>
	[System.Serializable]
	public class My
	{
		public int gold;
	}
}
