/// <summary>
/// The explorer tutorial: repair the cave, make a scoop at the jewelry studio, explore.
/// </summary>
public class Tutorial_LetsExplorer : TutorialBase2<Tutorial_LetsExplorer>
{
	public static void OnTapBrokenExplorerCave()
	{
		throw new System.NotImplementedException();
	}

	public static void OnTapCreateScoop()
	{
		throw new System.NotImplementedException();
	}

	public static void OnTapUseScoop()
	{
		throw new System.NotImplementedException();
	}

	public static void OnFinishExploring()
	{
		throw new System.NotImplementedException();
	}

	public static bool IsFinishExploring()
	{
		throw new System.NotImplementedException();
	}

	public static bool IsOnCloseJewelryStudioUI()
	{
		throw new System.NotImplementedException();
	}

	public static void OnColseJewelryStudio()
	{
		throw new System.NotImplementedException();
	}

	public static bool IsExistJewelryItem()
	{
		throw new System.NotImplementedException();
	}

	public static void OnTutorialSkip()
	{
		throw new System.NotImplementedException();
	}
}
