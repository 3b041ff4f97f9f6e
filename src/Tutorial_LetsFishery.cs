/// <summary>
/// The fishery tutorial: tap the sandbag, send the boat, collect the catch.
/// </summary>
public class Tutorial_LetsFishery : TutorialBase2<Tutorial_LetsFishery>
{
	public static void OnTapSandbag()
	{
		throw new System.NotImplementedException();
	}

	public static bool IsTapSandbag()
	{
		throw new System.NotImplementedException();
	}

	public static void OnFinishFishing()
	{
		throw new System.NotImplementedException();
	}

	public static bool IsFinishFishing()
	{
		throw new System.NotImplementedException();
	}

	public static void OnTutorialSkip()
	{
		throw new System.NotImplementedException();
	}
}
