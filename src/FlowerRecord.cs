namespace FlowerBedModel
{
	/// <summary>
	/// How many of one flower the player has grown.
	/// </summary>
	[System.Serializable]
	public class FlowerRecord
	{
		public int count;
	}
}
