/// <summary>
/// Save form of fishing.
/// </summary>
[System.Serializable]
public class FishingModel
{
	/// <summary>
	/// Fishing event progress.
	/// </summary>
	[System.Serializable]
	public class Event
	{
		public int length;
	}

	/// <summary>
	/// Dictionary record of one fish.
	/// </summary>
	[System.Serializable]
	public class FishRecord
	{
		public float size;
		public int count;
		public int achieve1_state;
		public int achieve2_state;
		public int achieve3_state;
		public bool isNew;
	}

	/// <summary>
	/// A fishing rod: uses left.
	/// </summary>
	[System.Serializable]
	public class RodInfo
	{
		public int count;
	}
}
