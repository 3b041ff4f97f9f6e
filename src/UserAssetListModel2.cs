using System.Collections.Generic;

/// <summary>
/// Answer of the texture list request.
/// </summary>
[System.Serializable]
public class UserAssetListModel2
{
	public List<AssetBundleModel> downloadTextureList;

	public bool IsError()
	{
		throw new System.NotImplementedException();
	}
}
