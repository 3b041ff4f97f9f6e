// Stand-in for the phone's screenshot share to Twitter: the share is logged, not sent.
using UnityEngine;

public class TweetShare : MonoBehaviour
{
	public void Tap(ButtonManager button)
	{
		Debug.Log("[TweetShare] screenshot share (not sent)");
	}
}
