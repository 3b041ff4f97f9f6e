/*
 * Drives the panel for one processing facility: UISet binds it to a ProcessingFacilityManager,
 * lays out the wait frames for the player's unlocked slots plus one dimmed purchasable slot, and
 * fills the balloon with icons of the items that facility can make. SetWaitFrame and SetWaitTime
 * then mirror the item queue and its remaining times. SetCountDownWaitTime refreshes the countdown
 * text, the gauge and the time-shortening price. ButtonReleased routes button names to
 * ruby-spending actions, which check the player's ruby count first. A fog emitter appears on the
 * first frame while the queue has items and is removed when it empties. The button actions depend
 * on the manager and facility id that UISet stores.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 生産工場のUIを表示するクラス
/// </summary>
public class ProcessingFacilityUI : MonoBehaviour
{

	const int m_MaxFacilitySpace = 9;

	public ProcessingFacilityManager m_Manager;
	int m_FacilityId;
	public GameObject m_Balloon;
	public GameObject[] m_SetCompletionItem;
	/// <summary>
	/// 吹き出しアイコン
	/// </summary>
	public exSprite[] m_BalloonIcon;
	/// <summary>
	/// 待機枠
	/// </summary>
	public GameObject[] m_WaitFrame;
	/// <summary>
	/// 持ってるアイテム
	/// </summary>
	List<ItemList> m_ItemList;
	bool[] m_WaitFrameEnptyFlag;

	/// <summary>
	/// 霧
	/// </summary>
	public GameObject[] m_Emitters;
	public GameObject m_Fog;

	/// <summary>
	/// 残り時間
	/// </summary>
	public exSpriteFont m_FontTime;
	/// <summary>
	/// ゲージ
	/// </summary>
	public exSpriteBorder m_TimeMeter;
	/// <summary>
	/// 演出の一時停止
	/// </summary>
	float m_AnimationTimer = 0.05f;
	float m_AnimationRate = 0.955f;
	/// <summary>
	/// 一時間以上かどうか
	/// </summary>
	bool m_OverOneHour = false;

	/// <summary>
	/// 時短アイテムのUI
	/// </summary>
	public GameObject m_ShortTimeBtn;
	public exSpriteFont m_ShortTimeBtnFont;
	/// <summary>
	/// 時短に使うルビーの数
	/// </summary>
	int m_ShortTimeRubyCount =0;

	/// <summary>
	/// 空き時間追加のUI	
	/// </summary>
	public GameObject m_AddSpace;
	public exSpriteFont m_AddSpaceBtnFont;
	/// <summary>
	/// 空き時間追加に使うルビーの数
	/// </summary>
	int m_AddSpaceRubyCount =0;

	/// <summary>
	/// タッチアシストカメラ
	/// </summary>
	public Camera m_GameCamela;
	public Camera m_TouchAssistCamera;
	Vector3 m_CameraFirstPos;
	public Vector3 m_CameraGoalPos;
	float m_CameraFirstSize;

	float m_DeltaTime = 0;

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Raises the button released event.
	/// </summary>
	public void ButtonReleased(ButtonManager iButton)
	{
		// Dispatches on the released button's GameObject name; any other name is ignored.
		switch(iButton.name){
		case "RubyBase":
			UseShortTime ();
			break;
		case "AddSpace":
			UseAddSpace();
			break;
		}
	}


	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// プロセッシングファシリティの情報をセット
	/// </summary>
	public void UISet(ProcessingFacilityManager facility){
		m_Manager = facility;
		m_FacilityId = m_Manager.m_ProcessingFacilityId;
		for(int i=0; i<m_WaitFrame.Length; i++){
			m_WaitFrame[i].SetActive (false);
		}

		// Runs one step past the unlocked count. For example, count 4 lights frames 0–4 and greys
		// frame 4 as the next slot. That slot is priced at 4*3 = 12 rubies, and the button goes in
		// the upper row (y -145) because 4 < 5.
		for(int i= 0; i <=PlayerController.GetFacilityCount(m_FacilityId); i++){
			// Indexes at or beyond 9 show no frame and hide the add-space button, since no further
			// slot can be bought.
			if(i < m_MaxFacilitySpace){
				//空き時間
				m_WaitFrame[i].SetActive (true);
				m_WaitFrame[i].GetComponent<exSpriteBorder>().color = Color.white;
				if(i == PlayerController.GetFacilityCount(m_FacilityId) && i < m_WaitFrame.Length){
					m_WaitFrame[i].GetComponent<exSpriteBorder>().color = new Color(0.3f,0.3f,0.3f,0.8f);
					m_AddSpace.transform.localPosition = new Vector3(m_WaitFrame[i].transform.localPosition.x,(i<5)?-145f:-250f,-6);
					m_AddSpaceRubyCount = i*3;
					m_AddSpaceBtnFont.text = m_AddSpaceRubyCount.ToString();
					m_AddSpace.SetActive(true);
				}
			}else{
				//最大数まで空き時間
				m_AddSpace.SetActive(false);
			}
		}


		//ItemListParamから取り出し
		ItemListParam list = GameController.sInstance.m_ItemList;
		exAtlas atlas = m_BalloonIcon[0].atlas;
		// An item's sprite index is this base plus its ItemList value, so the atlas must hold item
		// sprites consecutively in enum order starting at Item0000.
		int startItemId = atlas.GetIndexByName( "Item0000" );
		m_ItemList = new List<ItemList>();
		for( int i = 0; i < list.Param.Length; i++ ) {
			if( list.Param[i].FacilityId == m_FacilityId ) {
				//生産工場が一致していたらリストに追加
				m_ItemList.Add( list.Param[i].ObjectName );
			}
		}
		
		for(int i=0; i<m_BalloonIcon.Length;i++){
			m_BalloonIcon[i].gameObject.SetActive(false);
		}
		
		//生産工場が作ることの出来るアイテムのIconを吹き出しに表示
		for(int i=0; i<m_ItemList.Count;i++){
			// One balloon icon per producible item, so m_BalloonIcon needs at least as many
			// entries as matching Param rows.
			m_BalloonIcon[i].gameObject.SetActive(true);
			m_BalloonIcon[i].SetSprite( m_BalloonIcon[i].atlas, startItemId + (int)( m_ItemList[i] ), false );
		}
	}

	/// <summary>
	/// 生産工場内ベルトコンベアUIをセット
	/// </summary>
	public void SetWaitFrame(List<ItemList> itemList){
		if(itemList.Count >=0){
		
			for(int i=0; i<m_WaitFrame.Length; i++){
				m_WaitFrame[i].transform.FindChild("Icon").GetComponent<exSprite>().gameObject.SetActive(false);
			}
			
			exAtlas atlas = m_Balloon.GetComponent<exSprite>().atlas;
			int startItemId = atlas.GetIndexByName( "Item0000" );
			//リストに格納されてるアイテムのIconをbaseLine2に生産
			for(int i=0; i<itemList.Count; i++){
				m_WaitFrame[i].transform.FindChild("Icon").GetComponent<exSprite>().gameObject.SetActive(true);
				m_WaitFrame[i].transform.FindChild("Icon").GetComponent<exSprite>().SetSprite( atlas, startItemId + (int)(itemList[i]), false );
			}

			if(itemList.Count>0){
				//霧が一時間以上生産時間があるかどうか
				ItemListParam list = GameController.sInstance.m_ItemList;
				// The head item's ItemList value indexes Param directly, so Param must be ordered
				// by item id. A wait over 3600 seconds sets m_OverOneHour.
				if(list.Param[(int)itemList[0]].WaitTime>3600){
					m_OverOneHour = true;
				}else{
					m_OverOneHour = false;
				}
				//霧
				InstantiateFog();
			}else{
				DestroyFog ();
			}
		}else{
			for(int i=1; i<m_WaitFrame.Length; i++){
				GameObject icon = m_WaitFrame[i].transform.FindChild("Icon").gameObject;
				icon.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 生産工場に入ったアイテムが生産し始めたら残り時間、ゲージ、アイテムアイコンをセット
	/// </summary>
	public void SetWaitTime( List<float> waitTimeList){
		if(waitTimeList.Count>=1){
			// For example, 3725 seconds gives hour 1, minute 2 and second 5, shown as 1:2:5.
			int hour = (int)(waitTimeList[0]/3600);
			int minute = (int)(waitTimeList[0]/60) % 60;
			int second =(int)(waitTimeList[0] - hour * 3600 - minute * 60);
			
			m_FontTime.gameObject.SetActive (true);
			m_FontTime.text = hour + ":" + minute + ":" + second + "";
			m_TimeMeter.gameObject.SetActive(true);
			m_ShortTimeBtn.SetActive (true);
			SetShortTimeBtn(waitTimeList[0]);
		}else{
			m_FontTime.gameObject.SetActive (false);
			m_TimeMeter.gameObject.SetActive(false);
			m_ShortTimeBtn.SetActive (false);
		}
	}

	/// <summary>
	/// 残り生産時間、ゲージをセット
	/// </summary>
	public void SetCountDownWaitTime(float time,float maxTime){
		m_FontTime.text = GameController.sInstance.ConvertTimer( (int)(time) );
		//ゲージの調整
		m_TimeMeter.scale = new Vector2(1-time/maxTime,1);
		SetShortTimeBtn(time);
	}

	/// <summary>
	/// 短時間関連情報をセット
	/// </summary>
	private void SetShortTimeBtn(float time){
		// The price grows with the square root of the remaining minutes. For example, 600 s gives
		// sqrt((10+4)/5) = sqrt(2.8) ≈ 1.67, rounded up to 2 rubies.
		m_ShortTimeRubyCount = (int)Mathf.Ceil(Mathf.Sqrt((time/60+4)/5));
		m_ShortTimeBtnFont.text = m_ShortTimeRubyCount.ToString();
	}
	
	/// <summary>
	/// 時短ボタンを押した時の処理
	/// </summary>
	private void UseShortTime(){
		// Only the ruby balance is checked here; the shortening itself happens through the
		// manager's flag.
		if(PlayerController.GetRuby() >= m_ShortTimeRubyCount){
			m_Manager.SetShortTimeFlag ();
		}
	}
	
	/// <summary>
	/// 空規時間を使う
	/// </summary>
	private void UseAddSpace(){
		if(PlayerController.GetRuby() >= m_AddSpaceRubyCount){
			// Unlocks one more slot, then UISet rebuilds the frames so the next slot and its
			// higher price appear.
			PlayerController.AddFacilityCount(m_FacilityId);
			UISet(m_Manager);
		}
	}

	public void SetCompletionItem(int itemIndex){
	}

	/// <summary>
	/// 霧エミッターを生成
	/// </summary>
	public void InstantiateFog(){
		// The guard keeps a single fog instance, parented to the first wait frame just above its
		// centre.
		if(m_Fog==null){
			GameObject fog = (GameObject)Instantiate(m_Emitters[0]);
			fog.transform.parent = m_WaitFrame[0].transform;
			fog.transform.localPosition = new Vector3(0,50,-1);
			m_Fog = fog;
		}
	}
	/// <summary>
	/// 霧エミッターを削除
	/// </summary>
	public void DestroyFog(){
		if(m_Fog!=null){
			Destroy(m_Fog);
		}
	}
}
