using System.Collections.Generic;

/// <summary>
/// Answer of the texture list request.
/// </summary>
[System.Serializable]
public class UserAssetListModel2 : ErrorResponseModel
{
	public List<AssetBundleModel> downloadTextureList;
}
