/// <summary>
/// The tutorial that has the player make bait at the bait factory.
/// </summary>
public class Tutorial_FishingCreateBait : TutorialBase2<Tutorial_FishingCreateBait>
{
	public static void OnTapBaitFactory()
	{
		throw new System.NotImplementedException();
	}
}
