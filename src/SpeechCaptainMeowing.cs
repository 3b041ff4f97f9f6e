/*
 * Retains a material with TextureManager from Start until OnDestroy. Escape or a Close button
 * plays the close animation, and Update destroys the object once that clip ends. Start also opens
 * the next dialog.
 */
using UnityEngine;

public class SpeechCaptainMeowing : MonoBehaviour
	{
  private const string NEXT_PANEL_TAG = "DialogSearchMeowing";
  [SerializeField]
  private Material m_ShopOrderAtlasMat;
  private bool m_IsPlayingCloseAnim;

  private void Start()
  {
    TextureManager.Retain(m_ShopOrderAtlasMat);
    animation.Play("OpenDialog");
  }

  private void Update()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      Close();
    }
    // Destruction waits for the flag and for the close clip to stop, so the whole close animation
    // plays before the object goes.
    if (m_IsPlayingCloseAnim && !animation.IsPlaying("CloseDialog"))
    {
      Destroy(gameObject);
    }
  }

  public void ButtonReleased(ButtonManager iButton)
  {
    // Matching is by substring, and Start is tested first.
    if (iButton.name.Contains("Start"))
    {
      PushButtonStart();
    }
    else if (iButton.name.Contains("Close"))
    {
      Close();
    }
  }

  private void PushButtonStart()
  {
    EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.MeowConnectStart, -1);
    UIController.OpenDialog(NEXT_PANEL_TAG, null);
    Close();
  }

  private void Close()
  {
    m_IsPlayingCloseAnim = true;
    animation.Play("CloseDialog");
  }

  private void OnDestroy()
  {
    // Balances the Retain in Start.
    TextureManager.Release(m_ShopOrderAtlasMat);
  }
}
