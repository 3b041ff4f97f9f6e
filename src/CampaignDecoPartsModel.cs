/// <summary>
/// A deco part of a campaign (Snoopy, Funassyi), by ObjectId.
/// </summary>
[System.Serializable]
public class CampaignDecoPartsModel
{
	public int id;
}
