/// <summary>
/// The tutorial of repairing a broken fishery boat.
/// </summary>
public class Tutorial_RepairFishery : TutorialBase2<Tutorial_RepairFishery>
{
	public static void OnBrokenBoat()
	{
		throw new System.NotImplementedException();
	}

	public static void OnCloseDialog()
	{
		throw new System.NotImplementedException();
	}

	public static void OnTapRepairButton()
	{
		throw new System.NotImplementedException();
	}
}
