/// <summary>
/// The tutorial of the first fishing order.
/// </summary>
public class Tutorial_FishingOrderComplete : TutorialBase2<Tutorial_FishingOrderComplete>
{
	public static void OnFinishFishingOrder()
	{
		throw new System.NotImplementedException();
	}
}
