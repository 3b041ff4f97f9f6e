using UnityEngine;

/// <summary>
/// After the first fishing order is done (or sent away): the visitor tells that fishing orders
/// will come from now on (the line then takes them, see ShopLineManager).
/// </summary>
public class Tutorial_FishingOrderComplete : TutorialSteps<Tutorial_FishingOrderComplete>
{
	static bool sOrderFinished;

	public enum StateList
	{
		Speech1,
	}

	public static bool IsTrigger()
	{
		return sOrderFinished;
	}

	public static void OnFinishFishingOrder()
	{
		sOrderFinished = true;
	}

	public void Speech1()
	{
		sOrderFinished = false;
		Speech(Tutorial.SpeechCatType.VISITOR_CAT, "_FISHINGORDER1");
	}
}
