/*
 * Plays sound effects for a tappable decoration part from two inspector-set lists. TapAction plays
 * a random tap sound and may start a tap animation. The PlaySE variants play follow-up sounds,
 * picked at random or by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class TapSound : DecopartsManager
{
	[SerializeField]
	protected List<SoundManager.SE> tapSE;	// タップしたときのサウンド
	[SerializeField]
	protected List<SoundManager.SE> actionSE;	// タップ後の効果的なサウンド
	[SerializeField]
	private Renderer objectRenderer;

	public override void TapAction()
	{
		// TAPに関わるサウンドを演奏
		int index = Random.Range(0, tapSE.Count);
		EL_Singleton<SoundManager>.GetInstance().Play(tapSE[index], -1);
		// The tap animation runs only when the Animation has a clip named DecopartsTap2.
		if(GetComponent<Animation>().GetClip("DecopartsTap2") != null)
		{
			// Tap用のクリップが設定されていれば指定したアニメーションにする
			if(!GetComponent<Animation>().isPlaying)
			{
                // アニメーションが再生中の時はアニメーションを開始しない
				GetComponent<Animation>().Play("DecopartsTap2");
			}
		}
	}

	public void PlaySE()
	{
		int index = Random.Range(0, actionSE.Count);
		// Animationイベントから再生する場合は描画中にしか再生しない
		if(objectRenderer.isVisible) EL_Singleton<SoundManager>.GetInstance().Play(actionSE[index], -1);
	}

	public void PlaySE(int no)
	{
		// Indices at or past the end are rejected. For example, no = 3 with 3 clips logs max=2 and
		// plays nothing. Unlike PlaySE(), this overload plays whether or not the renderer is
		// visible.
		if(actionSE.Count <= no) {
			Debug.LogError("PlaySE() index over!! no = " + no + ", max=" + (actionSE.Count-1));
			return;
		}
		EL_Singleton<SoundManager>.GetInstance().Play(actionSE[no], -1);
	}

	/// <summary>
	/// Same random pick as PlaySE(), but without the isVisible check, so the sound plays even when
	/// the object is not being drawn.
	/// </summary>
	public void PlayForceRandomSE()
	{
		int index = Random.Range(0, actionSE.Count);
		EL_Singleton<SoundManager>.GetInstance().Play(actionSE[index], -1);
	}
}
