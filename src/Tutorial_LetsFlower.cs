/// <summary>
/// The flower bed tutorial.
/// </summary>
public class Tutorial_LetsFlower : TutorialBase2<Tutorial_LetsFlower>
{
	/// <summary>
	/// True once the player tapped a flower bed.
	/// </summary>
	public static bool HasTappedFlowerBed;
}
