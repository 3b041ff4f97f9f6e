/// <summary>
/// The tutorial shown when a rod breaks.
/// </summary>
public class Tutorial_FishingRepairRod : TutorialBase2<Tutorial_FishingRepairRod>
{
	public static void OnCloseCaution()
	{
		throw new System.NotImplementedException();
	}
}
