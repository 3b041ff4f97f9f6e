/*
 * Plays the SE clip once through the AudioSource and counts elapsed time in Update. After the
 * clip's length it replays the clip if the source loops, and otherwise destroys its object.
 * OnDestroy then runs the SetCompleteDelegate handler once.
 */
using UnityEngine;

public class OneShotSE : MonoBehaviour
{
	public delegate void OnCompleteDelegate();

	public AudioClip SE;

	float mLength;
	float mSeconds;

	OnCompleteDelegate onCompleteDelegate = null;

	public OneShotSE()
	{
	}

	private void Start ()
	{
		mLength = SE.length;
		mSeconds = 0;
		GetComponent<AudioSource>().PlayOneShot(SE);
	}

	private void Update ()
	{
		if(mSeconds >= mLength)
		{
			if(GetComponent<AudioSource>().loop)
			{
				LoopRestart();
			}else{
				GameObject.Destroy(this.gameObject);
			}
		}
		mSeconds+=Time.deltaTime;
	}

	private void LoopRestart()
	{
		mSeconds = 0;
		GetComponent<AudioSource>().PlayOneShot(SE);
	}

	private void OnDestroy()
	{
		if(onCompleteDelegate != null)
		{
			onCompleteDelegate();
			onCompleteDelegate = null;
		}
	}

	public void SetCompleteDelegate(OnCompleteDelegate _handle)
	{
		onCompleteDelegate = _handle;
	}
}
