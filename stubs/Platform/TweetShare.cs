// Stand-in for the phone's screenshot share to Twitter: the capture is a blank picture of the screen's size (nothing is
// drawn here), shown in the game's share dialog; the share itself is logged, not sent.
using UnityEngine;

public class TweetShare : MonoBehaviour
{
	public void Tap(ButtonManager button)
	{
		Debug.Log("[TweetShare] screenshot taken");
		UIController.OpenScreenShotDialog(new Texture2D(Screen.width, Screen.height));
	}
}
