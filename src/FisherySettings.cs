using System.Collections.Generic;

/// <summary>
/// Fishery tuning: the boat, route and result tables (the tables the scene gives FisheryController)
/// and the rates of a rich catch.
/// </summary>
public class FisherySettings
{
	public static List<FisheryBoatParam.Param> FISHERY_BOAT_PARAMS
	{
		get { return FisheryController.sInstance.m_FisheryBoatParam.Params; }
	}

	public static List<FisheryRouteParam.Param> FISHERY_ROUTE_PARAMS
	{
		get { return FisheryController.sInstance.m_FisheryRouteParam.Params; }
	}

	public static List<FisheryResultParam.Param> FISHERY_RESULT_PARAMS
	{
		get { return FisheryController.sInstance.m_FisheryResultParam.Params; }
	}

	/// <summary>
	/// The whole scale of the rich-level roll; the part not taken by the three rich rates is a
	/// normal catch.
	/// </summary>
	public static float FISHERY_RICH_RATE
	{
		get { return 100f; }
	}

	public static float FISHERY_RICH_RATE_1
	{
		get { return 5f; }
	}

	public static float FISHERY_RICH_RATE_2
	{
		get { return 3f; }
	}

	public static float FISHERY_RICH_RATE_3
	{
		get { return 2f; }
	}
}
