using System.Collections.Generic;

/// <summary>
/// Fishery tuning: the boat, route and result tables and the rates of a rich catch.
/// </summary>
public class FisherySettings
{
	public static List<FisheryBoatParam.Param> FISHERY_BOAT_PARAMS
	{
		get { throw new System.NotImplementedException(); }
	}

	public static List<FisheryRouteParam.Param> FISHERY_ROUTE_PARAMS
	{
		get { throw new System.NotImplementedException(); }
	}

	public static List<FisheryResultParam.Param> FISHERY_RESULT_PARAMS
	{
		get { throw new System.NotImplementedException(); }
	}

	/// <summary>
	/// Rate of a normal catch.
	/// </summary>
	public static float FISHERY_RICH_RATE
	{
		get { throw new System.NotImplementedException(); }
	}

	public static float FISHERY_RICH_RATE_1
	{
		get { throw new System.NotImplementedException(); }
	}

	public static float FISHERY_RICH_RATE_2
	{
		get { throw new System.NotImplementedException(); }
	}

	public static float FISHERY_RICH_RATE_3
	{
		get { throw new System.NotImplementedException(); }
	}
}
