/// <summary>
/// The tutorial of buying a new fishery boat.
/// </summary>
public class Tutorial_LevelUpFishery : TutorialBase2<Tutorial_LevelUpFishery>
{
	public static void OnTapNewBoat()
	{
		throw new System.NotImplementedException();
	}
}
