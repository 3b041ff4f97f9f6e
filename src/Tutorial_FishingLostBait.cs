/// <summary>
/// The tutorial shown when the player runs out of bait.
/// </summary>
public class Tutorial_FishingLostBait : TutorialBase2<Tutorial_FishingLostBait>
{
	public static void OnCloseCaution()
	{
		throw new System.NotImplementedException();
	}

	public static void OnTapBaitFactory()
	{
		throw new System.NotImplementedException();
	}
}
