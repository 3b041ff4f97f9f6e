/*
 * Name plate that follows a character on screen and shows its name. LateUpdate maps the
 * character's world position through the game camera to screen space, back through the UI camera,
 * then lifts it by an offset scaled to zoom. Nothing moves until SetUpUI supplies a character.
 */
using UnityEngine;
//Nameplateに載せるスクリプト

public class UINamePlate : MonoBehaviour
{
  
    //名前テキスト
    public TextMeshHelper m_NName;

    //キャラクターのデータ
    private Character m_Character;

    private Transform m_cacheTrans;

    //キャラクター専用の座標を設定、０（ネーム　ロゴ）　＊＊＊＊
    public float POS_OFFSET = 170f;

    void Awake()
    {
        m_cacheTrans = transform;
    }

    void Reset()
    {
        m_NName = transform.Find("NamePlate/Name").GetComponent<TextMeshHelper>();
        m_Character = null;
    }

	public void SetUpUI(Character character)
	{
		m_Character = character;	
        SetNameText();
    }

    /// <summary>
    /// アイテムボタンが押されたらアイテム用のメソッドを実行する
    /// </summary>
    /// <param name="iButton">渡されたアイテムボタンのパラメータ</param>
    public void ButtonPressed(ButtonManager iButton)
    {
        // Only ClosetButton triggers an action here; the other names fall through with no effect.
        string nButtonName = iButton.name;
        //アイテムボタンが押された時（アイテム用ボタン画像を統一させる、動かしていた時にINDEXが変わるため、リストを作成する
        switch (nButtonName)
        {
            //アイテムが押されているとき
            case "ButtonItem":
                break;

            //クローゼットボタンが押されたとき
            case "ClosetButton": ClosetPopUp();
                break;

            //犬がアイテムを使うとき
            case "UseButton":
                break;
        }
    }

    private void LateUpdate()
    {
        // Skips the frame when there is no character or either camera is missing, so the plate
        // keeps its last position.
        if (m_Character == null ||
            m_cacheTrans == null ||
            UICamera.Get() == null || GameCamera.Get() == null)
        {
            return;
        }

        Vector3 nPosition = GameCamera.Get().WorldToScreenPoint(m_Character.transform.position);
        Vector3 nCurrentWorldPos = UICamera.Get().ScreenToWorldPoint(nPosition);

		// The lift shrinks as the game camera zooms out: at orthographic size 8 it equals
		// POS_OFFSET, at 16 it is half.
		m_cacheTrans.position = new Vector3(nCurrentWorldPos.x,nCurrentWorldPos.y, m_cacheTrans.position.z) +
                Vector3.up * (POS_OFFSET * (8f / GameCamera.Get().orthographicSize));
    }
    
    /// <summary>
    /// 名前を決められた文字数によってテキストサイズを変える
    /// </summary>
    private void SetNameText()
    {
        // 名前テキストの更新
        m_NName.SetText(m_Character.m_NName);
        // Names of up to six characters use size 10; longer names drop to 6.5 to fit.
        m_NName.GetComponent<TextMesh>().characterSize = m_Character.m_NName.Length <= 6 ? 10 : 6.5f;
    }

    /// <summary>
    /// クローゼットのポップアップウィンドを開く
    /// </summary>
    private void ClosetPopUp()
    {
        if (m_Character != null)
        {
            //服屋さん（Storeと表記）：アイテムの名前からオブジェクトの名前を探す
            Transform myStore = GameController.GetAmuseTransform(ItemList.ACCESSORYSHOP.ToString());

            //アクセサリーストアがNULLではない場合
            if (myStore != null)
            {
                //キャラクターを移動させる
                UIController.OpenDialogAccessoryShop(m_Character);

                // The dialog opens first, then the character is sent to the store, other pop-ups
                // close and the camera moves there.
                CatController.Amuse(myStore.gameObject, m_Character);

                UIController.AllPopUpClose();

                //ゲームカメラの移動（Store）
                GameCamera.MoveHighSpeed(myStore.transform.position + Vector3.up * 3.8f);
            }
        }
    }

}
