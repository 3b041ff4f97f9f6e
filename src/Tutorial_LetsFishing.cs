/// <summary>
/// The fishing tutorial: repair the fishing point.
/// </summary>
public class Tutorial_LetsFishing : TutorialBase2<Tutorial_LetsFishing>
{
	public static void OnTapBrokenFishPoint()
	{
		throw new System.NotImplementedException();
	}
}
