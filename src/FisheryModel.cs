/// <summary>
/// Save form of the fishery.
/// </summary>
[System.Serializable]
public class FisheryModel
{
	/// <summary>
	/// A boat: bought or not, uses left, repair start time.
	/// </summary>
	[System.Serializable]
	public class BoatInfo
	{
		public bool isBuy;
		public int count;
		public string time;
	}

	/// <summary>
	/// Repair state of the broken harbor.
	/// </summary>
	[System.Serializable]
	public class BrokenInfo
	{
		public string extendStartTime;
		public bool hasExtended;
	}

	/// <summary>
	/// The boat trip under way.
	/// </summary>
	[System.Serializable]
	public class FishingInfo
	{
		public string boat;
		public string route;
		public bool isFishing;
		public string startTime;
		public int richLevel;
	}

	/// <summary>
	/// A route of the boat in use.
	/// </summary>
	[System.Serializable]
	public class RouteInfo
	{
		public bool hasTapped;
	}
}
