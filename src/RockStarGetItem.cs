/*
 * Turns one present picked up in the world into a UI get-animation. The setters supply the item,
 * present type and count before Start, which shows the item's icon and hides the count.
 * UIGetItemCreate then spawns the animation that matches the type at the screen position of
 * m_GameObjectChild, credits products and decoration parts to the player, and destroys this
 * object.
 */
using UnityEngine;

public class RockStarGetItem : MonoBehaviour {

	//取得するアイテム
	private ItemList m_GetItem;
	//アイテムアイコン
	public exSprite  m_ItemIcon;
	//プレゼントタイプ
	private PresentItemType m_PresentType;
	//前の入力座標入れ
	private Vector3 m_PrevInputPosition;
	//プレゼントした数
	private int m_PresentCount;

	public UIGetCoinAnimation m_UIGetCoin;
	public UIGetItemAnimation m_UIGetItem;
	public UIGetRubyAnimation m_UIGetRuby;

	public GameObject m_GameObjectChild;
	
	public GameObject m_CountBg;
	public TextMeshHelper m_CountText;

	// Use this for initialization
	void Start () {
	
		// Start reads m_GetItem, so SetGetItem must run before the first frame for the right icon
		// to appear.
		SetItem();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// アイテムの表示
	/// </summary>
	public void SetItem()
	{
		SpriteUtility.SetItemSprite(m_ItemIcon,m_GetItem,ItemMaterialType.Default);
		
		m_CountBg.SetActive(false);
	}

	/// <summary>
	/// 取ってくるアイテムのリスト指定
	/// </summary>
	public void SetGetItem(ItemList item)
	{
		m_GetItem = item;
	}
	
	/// <summary>
	/// プレゼントタイプの指定
	/// </summary>
	/// <param name="type">タイプ</param>
	public void SetPresentType(PresentItemType type)
	{
		m_PresentType = type;
	}
	
	/// <summary>
	/// プレゼントのカウント
	/// </summary>
	/// <param name="count"></param>
	public void SetPresentCount(int count)
	{
		m_PresentCount = count;
	}

	/// <summary>
	/// アイテム取得アニメーションオブジェクト作成
	/// </summary>
	public void UIGetItemCreate()
	{
		Vector3 WorldToScreen = Vector3.zero;
		Vector3 ScreenToWorld = Vector3.zero;
		Vector3 worldPosition = Vector3.zero;
		GameObject childObj   = null;
		
		switch(m_PresentType)
		{
			case PresentItemType.COIN:
				
				childObj = (GameObject)GameObject.Instantiate(m_UIGetCoin.gameObject);
				UIGetCoinAnimation getCoin = childObj.GetComponent<UIGetCoinAnimation>();
				if(getCoin != null)
				{
					// The coin amount only goes to the animation, and this method adds no coins
					// itself.
					getCoin.m_AddMoneyCount = m_PresentCount;
				}
				childObj.transform.parent = UIController.sInstance.m_CoinIcon.transform;

				// The position is projected to the screen with the game camera and then back into
				// the world with the UI camera, with z set to 0.
				WorldToScreen = TouchController.sInstance.m_GameCamera.WorldToScreenPoint(m_GameObjectChild.transform.position);
				ScreenToWorld = TouchController.sInstance.m_UICamera.ScreenToWorldPoint(WorldToScreen);
				worldPosition = new Vector3(ScreenToWorld.x,ScreenToWorld.y,0);
				childObj.transform.position = worldPosition;

				break;
			
			case PresentItemType.PRODUCT:
				
				childObj = (GameObject)GameObject.Instantiate(m_UIGetItem.gameObject);
				UIGetItemAnimation getItem = childObj.GetComponent<UIGetItemAnimation>();
				if(getItem != null)
				{
					getItem.SetItemSprite(m_GetItem);
				}
				childObj.transform.parent = 
					UIController.sInstance.m_ShutterIcon.transform;
				WorldToScreen = TouchController.sInstance.m_GameCamera.WorldToScreenPoint(m_GameObjectChild.transform.position);
				ScreenToWorld = TouchController.sInstance.m_UICamera.ScreenToWorldPoint(WorldToScreen);
				worldPosition = new Vector3(ScreenToWorld.x,ScreenToWorld.y,0);
				childObj.transform.position = worldPosition;
				
				// Products are added to the item count, while decoration parts below go through
				// AddBoxItemList.
				PlayerController.AddItemCount(m_GetItem,1);
				
				break;
				
			case PresentItemType.DECOPART:
				
				childObj = (GameObject)GameObject.Instantiate(m_UIGetItem.gameObject);
				UIGetItemAnimation getDeco = childObj.GetComponent<UIGetItemAnimation>();
				if(getDeco != null)
				{
					getDeco.SetItemSprite(m_GetItem);
				}
				
				childObj.transform.parent = UIController.sInstance.m_ShopIcon.transform;
				
				WorldToScreen = TouchController.sInstance.m_GameCamera.WorldToScreenPoint(m_GameObjectChild.transform.position);
				ScreenToWorld = TouchController.sInstance.m_UICamera.ScreenToWorldPoint(WorldToScreen);
				worldPosition = new Vector3(ScreenToWorld.x,ScreenToWorld.y,0);
				childObj.transform.position = worldPosition;
				
				PlayerController.AddBoxItemList(m_GetItem,1);
				
				break;
		}
		
		// The object is destroyed for every type, including a type with no case, for which no
		// animation is created.
		GameObject.Destroy(gameObject);
	}
	
	/// <summary>
	/// カウントテキストを表示
	/// </summary>
	public void ActiveCountBg()
	{
		// The count badge appears only for coins; a count of 50, for example, shows +50.
		if(m_PresentType == PresentItemType.COIN)
		{
			m_CountBg.SetActive(true);
			m_CountText.SetText("+" + m_PresentCount);
		}
	}
}
