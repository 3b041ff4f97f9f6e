/*
 * Drives one entry in a shop list: it picks the item's sprite and scale, chooses the currency and
 * price tag layout, and switches between buyable, sold-out, held-count and locked views. The setup
 * methods (SetUI, or the fixed-scale setters for fishing, fishery, Snoopy, Funassyi and PKids
 * items) only configure sprites as async and not auto-loading. Actual loading comes afterwards,
 * from LateUpdate's state machine. OnEnable arms it, the first frame with a known item requests
 * every sprite, and the entry becomes visible once all of them report complete. OnDisable and
 * CancelLoad stop pending loads and hide the renderers.
 */
using UnityEngine;
using DynamicAtlas;

/// <summary>
/// ItemIconOptionCheck, used by SetUI, is inherited from ShopIconHelper.
/// </summary>
public class ShopItemManager : ShopIconHelper
{
	/// <summary>
	/// Sprite-loading phases advanced by LateUpdate. OnEnable sets INIT_WAIT, the first frame with
	/// a known item starts loading, and READY follows once every sprite reports complete. NUM has
	/// no case in LateUpdate, so it does nothing there.
	/// </summary>
	public enum STATE
	{
		WAIT,
		INIT_WAIT,
		LOADING,
		READY,
		
		NUM
	}


	public exSpriteBorder m_MoneyButton;
	public TextMeshHelper m_PriceFont;
	public TextMeshHelper m_SoldOutText;
	public TextMeshHelper m_FourText;
	public exSprite m_ItemIcon;

	/// <summary>
	/// Extra sprites layered on the item icon. They are loaded, shown, hidden and cancelled
	/// together with m_ItemIcon by the methods below, which dereference each entry, so every slot
	/// must be assigned.
	/// </summary>
	[SerializeField]
	exSprite[] m_ItemIconOptions;

	public GameObject	m_NewIcon;

	public GameObject m_HoldIcon;
	public exSprite m_MoneyIcon;
	public BoxCollider m_BoxCollider;
	/// <summary>
	/// m_UnLockLevel and m_UnlockFishingLevel are copied from Param by SetUI and read later by
	/// NextOpen.
	/// </summary>
	public int m_UnLockLevel;
	public int m_UnlockFishingLevel;
	public int m_Price;
	public ItemList m_ItemList = ItemList.NONE;
	public GameObject m_Shadow;
	public GameObject m_CatOptionIcon;
	public GameObject m_SoundOptionIcon;
	public GameObject m_TileOptionIcon;
	public GameObject m_CatSoundOptionIcon;
	public GameObject m_CatTileOptionIcon;
	/// <summary>
	/// Starts as the prefab reference; the first ShopUISet replaces it with the clone it creates.
	/// </summary>
	public ExtendShopIconManager	m_ExtendShop;
	/// <summary>
	/// Stays null until ShopUISet clones the extend-shop prefab; every sprite routine checks it
	/// before use.
	/// </summary>
	exSprite	m_ExtendShopIcon;

	/// <summary>
	/// Applied by SoldOut to the icon, the price tag and the label; m_HoldTagColor is used by Hold
	/// and NextOpen instead.
	/// </summary>
	private Color m_SoldOutColor = new Color(0.30f, 0.30f, 0.30f, 1f);
	private Color m_SoldOutPriceTagColor = new Color(0.34f, 0.29f, 0.29f, 1f);
	private Color m_SoldOutTextColor = new Color(0.9f, 0.8f, 0.54f, 1f);
	private Color m_HoldTagColor = new Color(1f, 0.82f, 0.21f, 1f);
	/// <summary>
	/// Money icon scales: m_HoldScale for the hold sprite, m_CoinScale for coin or ruby, and
	/// m_EventCurrencyScale only for the event currency in SetFunassyiItem.
	/// </summary>
	private Vector2 m_HoldScale = new Vector2(0.7f, 0.7f);
	private Vector2 m_CoinScale = new Vector2(0.3f, 0.3f);
	private Vector2 m_EventCurrencyScale = new Vector2(0.5f, 0.5f);

	// アンロック表示
	public GameObject m_UnlockObject;
	public exSprite m_UnlockTexture;
	/// <summary>
	/// Slot 0 shows the main unlock level; slot 1 is written only for items that need a fishing
	/// level, to show the player level beside it.
	/// </summary>
	public TextMeshHelper[] m_UnlockLevel = new TextMeshHelper[2];
	/// <summary>
	/// Left and right badges beside the unlock levels; NextOpen picks their sprites and whether the
	/// right one shows.
	/// </summary>
	public exSprite[] NextUnlockLevelTexture = new exSprite[2];
	/// <summary>
	/// Money icon position chosen by digit count: entry n-1 serves an n-digit number, so the 8
	/// entries cover 1 to 8 digits. More digits push the icon further left, e.g. 3 digits gives x
	/// -45.
	/// </summary>
	Vector3[]	m_PricePosition = new Vector3[]{
															new Vector3(-15f,  0, -1f),
															new Vector3(-25f,  0, -1f),
															new Vector3(-45f,  0, -1f),
															new Vector3(-60f,  0, -1f),
															new Vector3(-70f,  0, -1f),
															new Vector3(-85f,  0, -1f),
															new Vector3(-100f, 0, -1f),
															new Vector3(-100f, 0, -1f) };
	/// <summary>
	/// Prefab cloned at most once per manager for AX10 or PICKAX10. The clones are kept in
	/// m_AxOption and m_PickaxOption, so repeated SetUI calls do not stack overlays.
	/// </summary>
	public ToolOption	m_ToolOption;
	ToolOption	m_AxOption;
	ToolOption	m_PickaxOption;
	/// <summary>
	/// Upper bound for the NEW icon's z when the item is TRAMPOLINE; see the switch in SetUI.
	/// </summary>
	float	_newIconLimitZ = -6.0f;
	/// <summary>
	/// Set by the first NextOpen so the left badge's scene position is remembered and can be
	/// restored on every later call.
	/// </summary>
	bool	m_LeftUnlockPosSaved = false;
	Vector3	m_LeftUnlockBasePos;


	/// <summary>
	/// Advanced only by LateUpdate, StateLoading, OnEnable and OnDisable.
	/// </summary>
	public STATE			m_State;

	/// <summary>
	/// Rebuilds the whole entry for the item named by this GameObject's name: sprite and scale,
	/// tool overlay, price and currency, layout by shop type, shadow, option badges and the NEW
	/// badge. The sprite is only configured here; loading waits for LateUpdate.
	/// </summary>
	public void SetUI()
	{
		ItemListParam.InnerClass Param = null;
        // The GameObject's name is the lookup key. Param also supplies the unlock levels and the
        // shop type used further down.
        GameController.TryGetItemByName(this.name, out Param);
        m_ItemList = Param.ObjectName;

		m_UnlockObject.SetActive(false);
		m_MoneyButton.gameObject.SetActive(true);

		m_ItemIcon.gameObject.SetActive(true);
		// Async and not auto-loading, so nothing loads until SpriteLoad runs from LateUpdate.
		m_ItemIcon.loadAsync = true;
		m_ItemIcon.dynamicAtlasAutoLoad = false;
		SpriteUtility.SetItemSprite(m_ItemIcon, m_ItemList, ItemMaterialType.Default);
		// The ten-pack tools reuse the single tool's art; the extra ToolOption overlay is added
		// further down.
		if (m_ItemList == ItemList.AX10)
		{
			SpriteUtility.SetItemSprite(m_ItemIcon, ItemList.AX, ItemMaterialType.Default);
		}
		else if (m_ItemList == ItemList.PICKAX10)
		{
			SpriteUtility.SetItemSprite(m_ItemIcon, ItemList.PICKAX, ItemMaterialType.Default);
		}

		// The colour is reset before ColorVariationDeco because SoldOut may have greyed this icon
		// on an earlier pass.
		m_ItemIcon.color = Color.white;
		GameController.ColorVariationDeco(m_ItemList,m_ItemIcon);

		// アイコンのサイズを調整
		float IconBase = 0f;
		float ScaleRate = 0f;
		// Fits the longer side to 160 units. An 80x40 sprite gives IconBase 80 and ScaleRate 2; a
		// 50x200 sprite gives 0.8. Equal sides take the width branch.
		if(m_ItemIcon.width - m_ItemIcon.height < 0)
		{
			IconBase = m_ItemIcon.height;
		}
		else
		{
			IconBase = m_ItemIcon.width;
		}
		if(IconBase == 0) IconBase = 1;		// 0除算防止
		ScaleRate =  160f / IconBase;

		m_ItemIcon.scale = new Vector2(ScaleRate, ScaleRate);

		// Listed items replace the fitted scale with a fixed one regardless of sprite size;
		// unlisted items keep ScaleRate.
		switch (m_ItemList)
		{
		case ItemList.CASTLE:
		case ItemList.MACARONTOWER:
		case ItemList.RAINBOWSLIDE:
		case ItemList.REDLEAVESPOND:
		case ItemList.MAIDENHAIRTREE:
		case ItemList.HUMANLOOKINGTREE:
		case ItemList.REDLEAVES2:
		case ItemList.EASTERSTAGE:		// イースターステージ
			m_ItemIcon.scale = new Vector2(0.8f, 0.8f);
			break;

		case ItemList.FUNASSYISHEET:
		case ItemList.PLAYHOUSESHEET:	// 	おにいちゃんのおうち シート
		case ItemList.LOVEOBJET:		//	ハートクッション
		case ItemList.APPLECUSHION:		//	アップルクッション
		case ItemList.NORTHEUROPICNICSEAT:	// 北欧ピクニックの木   イス
			m_ItemIcon.scale = new Vector2(1f, 1f);
			break;

		case ItemList.SUNFLOWERCHAIR:
		case ItemList.WATERMELONSEAT:
		case ItemList.COFFEECUP:
		case ItemList.MUSHROOMSEAT:		// れんげキノコのイス
		case ItemList.MUSHROOMTABLE:	// れんげキノコのテーブル
		case ItemList.MUSHROOM:			// れんげキノコ
		case ItemList.ORANGESTOOL:	// ほしぞらオレンジのイス
		case ItemList.MORTARANDMALLET:
			m_ItemIcon.scale = new Vector2(1.5f, 1.5f);
			break;

		case ItemList.WHITEGHOST:	// おばけさん
		case ItemList.STARFISH:		// ヒトデ
		case ItemList.FROGSLIDE:		// かえるのすべりだい
		case ItemList.BIGPOND:		// おおきな池
			m_ItemIcon.scale = new Vector2(1.4f, 1.4f);
			break;

		case ItemList.MOSQUITOCOIL:
		case ItemList.SNOOPYSPRING:
		case ItemList.DEPTSPRINGPANDA:	// デパートのおやまパンダ
		case ItemList.DEPTSPRINGNYANKO:	// デパートのおやまにゃんこ
		case ItemList.FOOTBALLBLUE:		// サッカーボール
		case ItemList.FOOTBALLYELLOW:	// サッカーボール
		case ItemList.TRAMPOLINEMUSHROOM:
			m_ItemIcon.scale = new Vector2(1.3f, 1.3f);
			break;

		case ItemList.PKIDSGACHADOLL:
		case ItemList.PKIDSMUKKUDOLL:
		case ItemList.CHRISTMASCLOCKTOWER:		// 時計塔
		case ItemList.ICECASTLE:		// 氷のお城
			m_ItemIcon.scale = new Vector2(1.6f, 1.6f);
			break;

		case ItemList.BALLOONWAGON:	// バルーンワゴン
		case ItemList.PKIDSGACHATRAMPOLINE:
		case ItemList.PKIDSMUKKUTRAMPOLINE:
		case ItemList.EBISUNYANKO:		// えびすにゃんこ
		case ItemList.EBISUNYANKOGOLD:	// きんのえびすにゃんこ
		case ItemList.ROCKSTARDECO:		// 星まつり 飾り樽
		case ItemList.HOSSHI:			// 星まつり 星形の柵
		case ItemList.WILLOWTREE:	// しだれ桜
		case ItemList.CLOVERTILE:	// クローバータイル
		case ItemList.PUBCHAIR:
		case ItemList.HINADAIKOCHAIR:
		case ItemList.WEDDINGCAKE2:
		case ItemList.STARFESTILE:
			m_ItemIcon.scale = new Vector2(1.2f, 1.2f);
			break;

		case ItemList.REDLEAVESSWING:
		case ItemList.PKIDSGACHAHOUSE:
		case ItemList.PKIDSMUKKUHOUSE:
		case ItemList.PKIDSSWING:
		case ItemList.SHISHIODOSHI:	//		ししおどし
		case ItemList.CINDERELLACLOCKTOWER:		// 時計塔
		case ItemList.WEDDINGCHAIRBACK:
		case ItemList.BIGROCKSTARDECO:	// 星まつり 丸太橋
		case ItemList.SWEETSCASTLE:	// お菓子のお城
		case ItemList.HORSETILE:	// 馬タイル
		case ItemList.HYDRANGEATEMPLE:	// みやび亭
		case ItemList.SHELL:			// 貝
		case ItemList.CLOCKTOWER:		// 時計塔
		case ItemList.SCHOOLCHAIRBACK:		// 学校の椅子
		case ItemList.SPIRALSLIDE:
			m_ItemIcon.scale = new Vector2(1.8f, 1.8f);
			break;

		case ItemList.MAIDENHAIRCUSSION:		// みずみずクッション
		case ItemList.WHITECHRISTMASTREE:
		case ItemList.SCHOOLPIPECHAIRBACK:		// 学校の椅子
		case ItemList.ILLUMINATIONCHRISTMASTREE:
		case ItemList.CHRISTMASPRESENTBOX:
		case ItemList.SNOOPYFOUNTAIN:	// ピーナッツの噴水
			m_ItemIcon.scale = new Vector2(1.7f, 1.7f);
			break;

		case ItemList.TANGLEDHOUSE:
		case ItemList.WEDDINGPLACE:
		case ItemList.SNOWCASTLE2:	//				雪だるま園鍾乳洞
		case ItemList.FROGPOND:		// かえるの池
		case ItemList.CUSHIONSAKURAMOCHI:		// さくらもちクッション
		case ItemList.TURRET:
		case ItemList.CINDERELLACASTLE:		// シンデレラのお城
		case ItemList.FIVESTORIEDPAGODA:
		case ItemList.STARFESCASTLE:
			m_ItemIcon.scale = new Vector2(2.2f, 2.2f);
			break;

		case ItemList.PKIDSCHALLENGE:
		case ItemList.PKIDSGACHABALLOON:
		case ItemList.PKIDSMUKKUBALLOON:
		case ItemList.MERRYGOROUND:	//		かぼちゃのメリーゴーランド
		case ItemList.FERRIS:	//			かぼちゃのかんらんしゃ
		case ItemList.TIRERED:
		case ItemList.TIREYELLOW:
		case ItemList.TIREBLUE:
		case ItemList.TIREPINK:
		case ItemList.PINWHEELYELLOW:	// かざぐるま
		case ItemList.PINWHEELORANGE:	// かざぐるま
		case ItemList.PINWHEELRED:		// かざぐるま
		case ItemList.PINWHEELPINK:		// かざぐるま
		case ItemList.PINWHEELLIGHTPINK:	// かざぐるま
		case ItemList.PINWHEELPURPLE:	// かざぐるま
		case ItemList.PINWHEELBLUE:	// かざぐるま
		case ItemList.PINWHEELLIGHTBLUE:	// かざぐるま
		case ItemList.PINWHEELGREEN:	// かざぐるま
		case ItemList.PINWHEELWHITE:	// かざぐるま
		case ItemList.SNOOPYDOGHOUSE:
		case ItemList.SNOOPYSWING:
		case ItemList.DEPTFERRIS:		// デパートの観覧車
		case ItemList.DEPTMERRYGOROUND:		// デパートのメリーゴーランド
		case ItemList.CASTLEPLAYEQUIP2:		// アスレチック
		case ItemList.TEMARI:			// てまり
		case ItemList.WEDDINGGLASSTOWER:	// 結婚式会場あそび場のガラスのタワー
		case ItemList.HYDRANGEAPOND:	// あじさいの池
		case ItemList.SALARDEUYUNI:
		case ItemList.MERRYGOROUNDCHRISTMAS:
		case ItemList.NORTHEUROHOUSE1:
		case ItemList.BIGUMBRELLA:
			m_ItemIcon.scale = new Vector2(2f, 2f);
			break;

		case ItemList.HUGETREE:
			m_ItemIcon.scale = new Vector2(0.47f, 0.47f);
			break;

		case ItemList.HINADOLL:
			// The negative x mirrors the doll horizontally at size 1.5.
			m_ItemIcon.scale = new Vector2(-1.5f, 1.5f);
			break;

		case ItemList.TRAMPOLINE:
			{
				Vector3 newIconPos = m_NewIcon.transform.localPosition;
				// The lower bound z - 1 is always below z, so this only caps z at _newIconLimitZ.
				// A z of -2 becomes -6, while -8 stays -8.
				newIconPos.z = Mathf.Clamp(newIconPos.z, newIconPos.z - 1f, _newIconLimitZ);
				m_NewIcon.transform.localPosition = newIconPos;
			}
			break;

		default:
			break;
		}
		// Lets the collision box follow the scale just chosen.
		exCollisionHelper	helper = m_ItemIcon.GetComponent<exCollisionHelper>();
		if (helper != null)
			helper.autoResizeCollision = true;


		if (m_ItemList == ItemList.AX10)
		{
			// Only the first SetUI for this manager adds the overlay. Later calls keep the
			// existing overlay at the scale it was first given.
			if (m_AxOption == null)
			{
				ToolOption	tool;
				tool = Object.Instantiate(m_ToolOption) as ToolOption;
				tool.transform.parent = m_ItemIcon.transform;
				tool.transform.localPosition = Vector3.zero;
				tool.ToolOptionSpriteSet(m_ItemList);
				tool.ToolOptionScale(m_ItemIcon.scale);
				m_AxOption = tool;
			}
		}
		else if (m_ItemList == ItemList.PICKAX10)
		{
			if (m_PickaxOption == null)
			{
				ToolOption	tool;
				tool = Object.Instantiate(m_ToolOption) as ToolOption;
				tool.transform.parent = m_ItemIcon.transform;
				tool.transform.localPosition = Vector3.zero;
				tool.ToolOptionSpriteSet(m_ItemList);
				tool.ToolOptionScale(m_ItemIcon.scale);
				m_PickaxOption = tool;
			}
		}


		// Fills the option sprites for this item; they are loaded and shown later together with
		// the main icon.
		ItemIconOptionCheck(m_ItemIconOptions, m_ItemIcon, m_ItemList, this);


		// The collider is fetched from the icon each time and re-enabled, which undoes SoldOut
		// having disabled it.
		m_BoxCollider = m_ItemIcon.GetComponent<BoxCollider>();
		m_BoxCollider.enabled = true;
		m_UnLockLevel = Param.UnLockLevel;
		m_UnlockFishingLevel = Param.UnLockFishingLevel;
		// Undoes the sold-out look: white tag, money icon back, sold-out label hidden.
		m_MoneyButton.color = Color.white;
		m_MoneyIcon.gameObject.SetActive(true);
		m_SoldOutText.gameObject.SetActive(false);
		int coinPrice = GameController.GetCoinPrice(m_ItemList);
		int rubyPrice = GameController.GetRubyPrice(m_ItemList);
		int eventCurrencyPrice = GameController.GetEventCurrencyPrice(m_ItemList);

		// Currency order: a positive event price wins. Otherwise a coin price of -1 means the item
		// is sold for rubies. For example, coin -1, ruby 30 and event 0 shows 30 with the Ruby
		// sprite.
		if (eventCurrencyPrice > 0)
		{
			m_Price = eventCurrencyPrice;
			m_MoneyIcon.SetSprite(m_MoneyIcon.atlas, m_MoneyIcon.atlas.GetIndexByName("IconUIAtlasPKidsCoin"));
		}
		else if (coinPrice == -1)
        {
            m_Price = rubyPrice;
            m_MoneyIcon.SetSprite(m_MoneyIcon.atlas, m_MoneyIcon.atlas.GetIndexByName("Ruby"));
        }
        else
        {
            m_Price = coinPrice;
            m_MoneyIcon.SetSprite(m_MoneyIcon.atlas, m_MoneyIcon.atlas.GetIndexByName("Coin"));
        }
		m_PriceFont.SetText(m_Price.ToString());

		m_HoldIcon.SetActive(false);
		m_FourText.gameObject.SetActive(false);
		// FIELD shows a fixed count label until ForceDispositionManager.IsEnded becomes true.
		if (m_ItemList == ItemList.FIELD && !ForceDispositionManager.IsEnded)
		{
			m_FourText.gameObject.SetActive(true);
			m_FourText.SetText("4" + GameString.GetString("SHOP_THE_NUMBER"));
		}

		// NYANKO and TREE shop items, and CHICKEN, COW, PIG and WHITEGHOST below, lift the icon 30
		// units and move the shadow. These steps run after the scale switch, and CHICKEN also
		// overrides its scale.
		if (Param.ShopType == ShopType.NYANKO)
		{
			m_ItemIcon.transform.localPosition = new Vector3(0.0f, 30.0f, -1.0f);
			m_Shadow.transform.localPosition = new Vector3(0.0f, -30.0f, 0.1f);
		}

		if (Param.ShopType == ShopType.TREE)
		{
			m_ItemIcon.transform.localPosition = new Vector3(0.0f, 30.0f, -1.0f);
			m_Shadow.transform.localPosition = new Vector3(0.0f, -30.0f, 0.1f);
		}

		if (m_ItemList == ItemList.CHICKEN)
		{
			m_ItemIcon.transform.localPosition = new Vector3(0.0f, 30.0f, -1.0f);
			m_Shadow.transform.localPosition = new Vector3(0.0f, -20.0f, 0.1f);
			m_ItemIcon.scale = new Vector2(1.2f, 1.2f);
		}

		if (m_ItemList == ItemList.COW)
		{
			m_ItemIcon.transform.localPosition = new Vector3(0.0f, 30.0f, -1.0f);
			m_Shadow.transform.localPosition = new Vector3(0.0f, -20.0f, 0.1f);
		}
		if (m_ItemList == ItemList.PIG)
		{
			m_ItemIcon.transform.localPosition = new Vector3(0.0f, 30.0f, -1.0f);
			m_Shadow.transform.localPosition = new Vector3(0.0f, -20.0f, 0.1f);
		}
		if (m_ItemList == ItemList.WHITEGHOST)
		{
			m_ItemIcon.transform.localPosition = new Vector3(0.0f, 30.0f, -1.0f);
		}

		// Decoration and seasonal items have no shadow; every other shop type re-enables it, in
		// case an earlier pass hid it.
		if (Param.ShopType == ShopType.DECORATION ||
			Param.ShopType == ShopType.SEASON ||
			Param.ShopType == ShopType.NONSEASON)
		{
			m_Shadow.SetActive(false);
		}
		else
		{
			m_Shadow.SetActive(true);
		}

		// This runs after the currency choice, so NYANKO shows its coin price while keeping
		// whichever money sprite was set above.
		if (m_ItemList == ItemList.NYANKO)
		{
			m_Price = GameController.GetCoinPrice(m_ItemList);
			m_PriceFont.SetText(m_Price.ToString());
		}

		// The extend-shop entry hides the item icon and substitutes its own sprite, collider and
		// price.
		if (m_ItemList == ItemList.EXTENDSHOP)
		{
			ShopUISet();
		}

		// Runs after every price change above, so the tag width and icon position match the final
		// m_Price.
		SetPriceView();

        // Applied after ShopUISet, because the SoldOut inside it can hide this icon but leaves its
        // scale unchanged.
        m_MoneyIcon.scale = m_CoinScale;

		OptionIconCheck(m_ItemList);
		// NewChack runs after ShopUISet, so the NEW badge reflects any removal SoldOut made.
		// InitSprite then also covers an extend-shop sprite created on this pass.
		NewChack();
		InitSprite();
	}




	/// <summary>
	/// Marks every present sprite async and not auto-loading, so loading is left to SpriteLoad.
	/// </summary>
	public void InitSprite()
	{
		if (m_ItemIcon != null)
		{
			m_ItemIcon.loadAsync = true;
			m_ItemIcon.dynamicAtlasAutoLoad = false;
		}
		if (m_ExtendShopIcon != null)
		{
			m_ExtendShopIcon.loadAsync = true;
			m_ExtendShopIcon.dynamicAtlasAutoLoad = false;
		}

		if (m_ItemIconOptions != null)
		{
			for(int i=0; i<m_ItemIconOptions.Length; i++)
			{
				m_ItemIconOptions[i].loadAsync = true;
				m_ItemIconOptions[i].dynamicAtlasAutoLoad = false;
			}
		}

		if (m_UnlockTexture != null)
		{
			m_UnlockTexture.loadAsync = true;
			m_UnlockTexture.dynamicAtlasAutoLoad = false;
		}
	}

	/// <summary>
	/// Toggles the renderers of the icon, the extend-shop sprite, the option sprites and the unlock
	/// texture together.
	/// </summary>
	public void SetVisible(bool visible)
	{
		if (m_ItemIcon != null)
		{
			m_ItemIcon.GetComponent<Renderer>().enabled = visible;
			if (visible)
			{
				// When a sprite is shown, its blit is also reported as complete to
				// DynamicSpriteManager.
				DynamicSpriteManager.NotifyBlitComplete(m_ItemIcon);
			}
		}
		if (m_ExtendShopIcon != null)
		{
			m_ExtendShopIcon.GetComponent<Renderer>().enabled = visible;
			if (visible)
			{
				DynamicSpriteManager.NotifyBlitComplete(m_ExtendShopIcon);
			}
		}
		if (m_ItemIconOptions != null)
		{
			for(int i=0; i<m_ItemIconOptions.Length; i++)
			{
				m_ItemIconOptions[i].GetComponent<Renderer>().enabled = visible;
				if (visible)
				{
					DynamicSpriteManager.NotifyBlitComplete(m_ItemIconOptions[i]);
				}
			}
		}
		if (m_UnlockTexture != null)
		{
			m_UnlockTexture.GetComponent<Renderer>().enabled = visible;
			if (visible)
			{
				DynamicSpriteManager.NotifyBlitComplete(m_UnlockTexture);
			}
		}

		// The extend-shop clone manages its own parts: hiding calls SetHide, and showing rebuilds
		// it via UISet.
		if (m_ExtendShop != null)
		{
			if (!visible)
			{
				m_ExtendShop.SetHide();
			}
			else
			{
				m_ExtendShop.UISet();
			}
		}
	}

	/// <summary>
	/// Runs once per frame after all Update calls. INIT_WAIT waits until an item is known and then
	/// starts the loads; LOADING polls until everything has arrived.
	/// </summary>
	void LateUpdate()
	{
		{
			switch (m_State)
			{
			case STATE.WAIT:
				break;
			case STATE.INIT_WAIT:
				// m_ItemList starts as NONE, so an entry enabled before any setter ran waits here
				// instead of loading nothing.
				if (m_ItemList != ItemList.NONE)
				{
					SpriteLoad();
					m_State = STATE.LOADING;
				}
				break;
			case STATE.LOADING:
				StateLoading();
				break;
			case STATE.READY:
				StateReady();
				break;
			}
		}
	}
	
	/// <summary>
	/// IsLoading returns true only when every sprite is done. Until then it raises the pending ones
	/// to HIGHEST and this method returns, to try again next frame.
	/// </summary>
	void StateLoading()
	{
		if (!IsLoading())
		{
			return;
		}
		SetVisible(true);
		m_State = STATE.READY;
	}
	/// <summary>
	/// READY is terminal: nothing happens per frame until the object is disabled and enabled again.
	/// </summary>
	public void StateReady()
	{
	}

	/// <summary>
	/// Returns true once all present sprites have finished loading. As a side effect, each
	/// unfinished one is moved to HIGHEST priority, so polling speeds up the stragglers.
	/// </summary>
	public bool IsLoading()
	{
		bool result = true;
		if (m_ItemIcon != null && ! m_ItemIcon.IsLoadComplete())
		{
			m_ItemIcon.SetDynamicSpritePriority(ResourceLoader.PRIORITY.HIGHEST);
			result = false;
		}
		if (m_ExtendShopIcon != null && ! m_ExtendShopIcon.IsLoadComplete())
		{
			m_ExtendShopIcon.SetDynamicSpritePriority(ResourceLoader.PRIORITY.HIGHEST);
			result = false;
		}
		if (m_ItemIconOptions != null)
		{
			for(int i=0; i<m_ItemIconOptions.Length; i++)
			{
				if(! m_ItemIconOptions[i].IsLoadComplete())
				{
					m_ItemIconOptions[i].SetDynamicSpritePriority(ResourceLoader.PRIORITY.HIGHEST);
					result = false;
				}
			}
		}
		if (m_UnlockTexture != null && ! m_UnlockTexture.IsLoadComplete())
		{
			m_UnlockTexture.SetDynamicSpritePriority(ResourceLoader.PRIORITY.HIGHEST);
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Each enable restarts the cycle, so an entry shown again reloads its sprites.
	/// </summary>
	public void OnEnable()
	{
		m_State = STATE.INIT_WAIT;
	}
	/// <summary>
	/// Stops pending loads and hides the renderers, so a later enable starts from a blank entry.
	/// </summary>
	public void OnDisable()
	{
		CancelLoad();
		m_State = STATE.WAIT;
	}
	/// <summary>
	/// Cancels first so a repeated call does not leave an earlier request running, then requests
	/// every sprite at LOW priority; IsLoading raises stragglers later.
	/// </summary>
	public void SpriteLoad()
	{
		CancelLoad();
		if (m_ItemIcon != null)
		{
			m_ItemIcon.LoadDynamicSprite(ResourceLoader.PRIORITY.LOW);
		}
		if (m_ExtendShopIcon != null)
		{
			m_ExtendShopIcon.LoadDynamicSprite(ResourceLoader.PRIORITY.LOW);
		}
		if (m_ItemIconOptions != null)
		{
			for(int i=0; i<m_ItemIconOptions.Length; i++)
			{
				m_ItemIconOptions[i].LoadDynamicSprite(ResourceLoader.PRIORITY.LOW);
			}
		}
		if (m_UnlockTexture != null)
		{
			m_UnlockTexture.LoadDynamicSprite(ResourceLoader.PRIORITY.LOW);
		}
	}
	/// <summary>
	/// Also hides all renderers through SetVisible(false), which includes calling SetHide on the
	/// extend-shop clone.
	/// </summary>
	public void CancelLoad()
	{
		if (m_ItemIcon != null)
			m_ItemIcon.CancelLoad();
		if (m_ExtendShopIcon != null)
			m_ExtendShopIcon.CancelLoad();
		if (m_ItemIconOptions != null)
		{
			for(int i=0; i<m_ItemIconOptions.Length; i++)
			{
				m_ItemIconOptions[i].CancelLoad();
			}
		}
		if (m_UnlockTexture != null)
			m_UnlockTexture.CancelLoad();
		SetVisible(false);
	}

	// 釣竿描画設定
	public void SetFishingItem()
	{
		// Uses the m_ItemList the caller already set rather than the name lookup, and applies a
		// fixed scale of 1.6 instead of fitting the sprite.
		m_UnlockObject.SetActive(false);
		m_MoneyButton.gameObject.SetActive(true);

		m_HoldIcon.SetActive(false);
		m_ItemIcon.gameObject.SetActive(true);
		m_ItemIcon.loadAsync = true;
		m_ItemIcon.dynamicAtlasAutoLoad = false;

		SpriteUtility.SetItemSprite(m_ItemIcon, m_ItemList, ItemMaterialType.Default);
		m_ItemIcon.scale = new Vector2(1.6f, 1.6f);
		m_ItemIcon.color = Color.white;

		exCollisionHelper	helper = m_ItemIcon.GetComponent<exCollisionHelper>();
		if (helper != null)
			helper.autoResizeCollision = true;


		// お金とルビーの切り替え
		ItemListParam.PriceParam priceParam = GameController.sInstance.m_ItemList.GetPrice(m_ItemList);
		// PriceParam decides between Ruby and Coin; this path has no event currency.
		int moneyIconIndex = m_MoneyIcon.atlas.GetIndexByName(priceParam.isRuby ? "Ruby" : "Coin");
		m_MoneyIcon.SetSprite(m_MoneyIcon.atlas, moneyIconIndex);
		m_Price = priceParam.count;
		m_PriceFont.SetText(m_Price.ToString());

		SetPriceView();

		// A rod that is already bought switches to the sold-out look at once.
		bool isBuy = FishingController.GetRodBuyStatus(m_ItemList.ToString());

		if(isBuy)
		{
			SoldOut();
		}


		m_MoneyIcon.scale = m_CoinScale;
	}

	// 漁業会社　売っている道具の描画設定
	public void SetFisheryItem()
	{
		// Same steps as SetFishingItem but at scale 2.0, without changing loadAsync or auto-load,
		// and checking boat ownership instead of rod ownership.
		m_UnlockObject.SetActive(false);
		m_MoneyButton.gameObject.SetActive(true);

		m_HoldIcon.SetActive(false);
		m_ItemIcon.gameObject.SetActive(true);

		SpriteUtility.SetItemSprite(m_ItemIcon, m_ItemList, ItemMaterialType.Default);
		m_ItemIcon.scale = new Vector2(2.0f, 2.0f);
		m_ItemIcon.color = Color.white;
		
		exCollisionHelper	helper = m_ItemIcon.GetComponent<exCollisionHelper>();
		if (helper != null)
			helper.autoResizeCollision = true;


		// お金とルビーの切り替え
		ItemListParam.PriceParam priceParam = GameController.sInstance.m_ItemList.GetPrice(m_ItemList);
		int moneyIconIndex = m_MoneyIcon.atlas.GetIndexByName(priceParam.isRuby ? "Ruby" : "Coin");
		m_MoneyIcon.SetSprite(m_MoneyIcon.atlas, moneyIconIndex);
		m_Price = priceParam.count;
		m_PriceFont.SetText(m_Price.ToString());
		
		SetPriceView();
		
		bool isBuy = FisheryController.GetBoatBuyStatus(m_ItemList.ToString());
		
		if(isBuy)
		{
			SoldOut();
		}


		m_MoneyIcon.scale = m_CoinScale;
	}

	/// <summary>
	/// Same steps as the other fixed-scale setters, but with no sold-out check. Items with a
	/// positive EventId are priced in event currency and drawn with the snoopy_coin sprite from the
	/// money atlas.
	/// </summary>
	public void SetSnoopyItem()
	{
		m_UnlockObject.SetActive(false);
		m_MoneyButton.gameObject.SetActive(true);

		m_HoldIcon.SetActive(false);
		m_ItemIcon.gameObject.SetActive(true);

		SpriteUtility.SetItemSprite(m_ItemIcon, m_ItemList, ItemMaterialType.Default);
		m_ItemIcon.scale = new Vector2(1.6f, 1.6f);
		m_ItemIcon.color = Color.white;
		
		exCollisionHelper	helper = m_ItemIcon.GetComponent<exCollisionHelper>();
		if (helper != null)
			helper.autoResizeCollision = true;


		// お金とルビーの切り替え
		ItemListParam.InnerClass paramClass =  GameController.sInstance.m_ItemList.Param[(int)m_ItemList];
		int moneyIconIndex;
		if(paramClass.EventId > 0)
		{
			ItemListParam.EventCurrencyPriceParam eventCurrencyParam = GameController.sInstance.m_ItemList.GetEventCurrencyPrice(m_ItemList);
			moneyIconIndex = m_MoneyIcon.atlas.GetIndexByName( "snoopy_coin");
			m_Price = eventCurrencyParam.count;
		}
		else
		{
			ItemListParam.PriceParam priceParam = GameController.sInstance.m_ItemList.GetPrice(m_ItemList);
			moneyIconIndex = m_MoneyIcon.atlas.GetIndexByName(priceParam.isRuby ? "Ruby" : "Coin");
			m_Price = priceParam.count;
		}
		m_MoneyIcon.SetSprite(m_MoneyIcon.atlas, moneyIconIndex);
		m_PriceFont.SetText(m_Price.ToString());
		
		SetPriceView();

		m_MoneyIcon.scale = m_CoinScale;
	}

	/// <summary>
	/// Event-priced items use a named sprite at the larger m_EventCurrencyScale; others use coin or
	/// ruby at m_CoinScale. Each branch sets its own scale because the method has no final scale
	/// step.
	/// </summary>
	public void SetFunassyiItem()
	{
		m_UnlockObject.SetActive(false);
		m_MoneyButton.gameObject.SetActive(true);

		m_HoldIcon.SetActive(false);
		m_ItemIcon.gameObject.SetActive(true);

		SpriteUtility.SetItemSprite(m_ItemIcon, m_ItemList, ItemMaterialType.Default);
		m_ItemIcon.scale = new Vector2(1.6f, 1.6f);
		m_ItemIcon.color = Color.white;
		
		exCollisionHelper	helper = m_ItemIcon.GetComponent<exCollisionHelper>();
		if (helper != null)
			helper.autoResizeCollision = true;


		// お金とルビーの切り替え
		ItemListParam.InnerClass paramClass =  GameController.sInstance.m_ItemList.Param[(int)m_ItemList];
		int moneyIconIndex;
		if(paramClass.EventId > 0)
		{
			ItemListParam.EventCurrencyPriceParam eventCurrencyParam = GameController.sInstance.m_ItemList.GetEventCurrencyPrice(m_ItemList);
			SpriteUtility.SetSpriteFromName(m_MoneyIcon, "Item1908");
			m_Price = eventCurrencyParam.count;
			m_MoneyIcon.scale = m_EventCurrencyScale;
		}
		else
		{
			ItemListParam.PriceParam priceParam = GameController.sInstance.m_ItemList.GetPrice(m_ItemList);
			moneyIconIndex = m_MoneyIcon.atlas.GetIndexByName(priceParam.isRuby ? "Ruby" : "Coin");
			m_Price = priceParam.count;
			m_MoneyIcon.SetSprite(m_MoneyIcon.atlas, moneyIconIndex);
			m_MoneyIcon.scale = m_CoinScale;
		}
		m_PriceFont.SetText(m_Price.ToString());
		
		SetPriceView();
	}



	/// <summary>
	/// Same structure as SetFunassyiItem, but the event branch does not set m_MoneyIcon.scale, so
	/// the icon keeps whatever scale it had.
	/// </summary>
	public void SetPKidsItem()
	{
		m_UnlockObject.SetActive(false);
		m_MoneyButton.gameObject.SetActive(true);

		m_HoldIcon.SetActive(false);
		m_ItemIcon.gameObject.SetActive(true);

		SpriteUtility.SetItemSprite(m_ItemIcon, m_ItemList, ItemMaterialType.Default);
		m_ItemIcon.scale = new Vector2(1.6f, 1.6f);
		m_ItemIcon.color = Color.white;
		
		exCollisionHelper	helper = m_ItemIcon.GetComponent<exCollisionHelper>();
		if (helper != null)
			helper.autoResizeCollision = true;


		// お金とルビーの切り替え
		ItemListParam.InnerClass paramClass = GameController.sInstance.m_ItemList.Param[(int)m_ItemList];
        if (paramClass.EventId > 0)
		{
			ItemListParam.EventCurrencyPriceParam eventCurrencyParam = GameController.sInstance.m_ItemList.GetEventCurrencyPrice(m_ItemList);
			SpriteUtility.SetSpriteFromName(m_MoneyIcon, "IconUIAtlasPKidsCoin");
			m_Price = eventCurrencyParam.count;
		}
		else
		{
			ItemListParam.PriceParam priceParam = GameController.sInstance.m_ItemList.GetPrice(m_ItemList);
			int moneyIconIndex = m_MoneyIcon.atlas.GetIndexByName(priceParam.isRuby ? "Ruby" : "Coin");
			m_Price = priceParam.count;
			m_MoneyIcon.SetSprite(m_MoneyIcon.atlas, moneyIconIndex);
			m_MoneyIcon.scale = m_CoinScale;
		}
		m_PriceFont.SetText(m_Price.ToString());
		
		SetPriceView();
	}

	/// <summary>
	/// Sizes the tag from the number of decimal digits in m_Price. For example, 12345 has 5 digits,
	/// giving width 200 and entry 4 (x -70); 1234567 gives width 240 and x -100. Any other length
	/// matches no case and keeps the current width and position.
	/// </summary>
	private void SetPriceView()
	{
		TextMesh textMesh = m_PriceFont.GetComponent<TextMesh>();
		if (textMesh != null)
		{
			// The font is reset to 35 first so that a shrink made for an earlier 8-digit price
			// does not carry over.
			textMesh.fontSize = 35;
		}

		int strlen = m_Price.ToString().Length;

		switch (strlen)
		{
		    case 1:
		    	m_MoneyButton.width = 200f;
		    	m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];;
		    	break;
		    case 2:
		    	m_MoneyButton.width = 200f;
		    	m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];;
		    	break;
		    case 3:
		    	m_MoneyButton.width = 200f;
		    	m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];;
		    	break;
		    case 4:
		    	m_MoneyButton.width = 200f;
		    	m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];;
		    	break;
		    case 5:
		    	m_MoneyButton.width = 200f;
		    	m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];;
		    	break;
		    case 6:
		    	m_MoneyButton.width = 220f;
		    	m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];;
		    	break;
		    case 7:
		    	m_MoneyButton.width = 240f;
		    	m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];;
		    	break;
		    case 8:
		    	m_MoneyButton.width = 240f;
		    	m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];;
				if (textMesh != null)
				{
					textMesh.fontSize = 30;
				}
		    	break;
		}
	}

	/// <summary>
	/// Shows the sold-out look and blocks purchase, except for pasture and pen items. Below their
	/// level gate, these show the lock view instead; COW or PIG with free room re-runs SetUI so the
	/// item stays buyable.
	/// </summary>
	public void SoldOut()
	{
		switch(m_ItemList)
		{
		case ItemList.COWPASTURE:
			// Level gates are 35 for the cow pasture and cows and 42 for the pig pen and pigs.
			// NextOpen(0, level) shows the lock with no held count.
			if(PlayerController.GetLevel() < 35)
			{
				NextOpen(0, 35);
				return;
			}
			break;
		case ItemList.COW:
			if(PlayerController.GetLevel() < 35)
			{
				NextOpen(0, 35);
				return;
			}

			// Cows count as sold out only when the pasture box has at least two children and no
			// DomesticAnimalManager among them has free capacity (max for its type minus active >
			// 0). For example, a pasture with max 3 and 2 active leaves a slot, so SetUI restores
			// the buy view.
			bool hoge = true;
			if ( GameController.sInstance.m_CowPastureBox.transform.childCount < 2 )
			{
				hoge = false;
			}

			foreach(Transform trans in GameController.sInstance.m_CowPastureBox.transform)
			{
				DomesticAnimalManager anim = trans.GetComponent<DomesticAnimalManager>();
				if(anim != null)
				{
					if(anim.m_AnimalMax[ (int)anim.m_AnimalType ] - anim.GetActiveAnimalCount() > 0)
					{
						hoge = false;
					}
				}
			}

			if(!hoge)
			{
				SetUI();
				return;
			}

			break;
		case ItemList.PIGPEN:
			if(PlayerController.GetLevel() < 42)
			{
				NextOpen(0, 42);
				return;
			}
			break;
		case ItemList.PIG:
			if(PlayerController.GetLevel() < 42)
			{
				NextOpen(0, 42);
				return;
			}
			
			// Same capacity test for pigs, run against the pig-pen box.
			bool hoge2 = true;
			if ( GameController.sInstance.m_PigPenBox.transform.childCount < 2 )
			{
				hoge2 = false;
			}
			
			foreach(Transform trans in GameController.sInstance.m_PigPenBox.transform)
			{
				DomesticAnimalManager anim = trans.GetComponent<DomesticAnimalManager>();
				if(anim != null)
				{
					if(anim.m_AnimalMax[ (int)anim.m_AnimalType ] - anim.GetActiveAnimalCount() > 0)
					{
						hoge2 = false;
					}
				}
			}
			
			if(!hoge2)
			{
				SetUI();
				return;
			}

			break;
		}
		
		m_MoneyButton.color = m_SoldOutPriceTagColor;
		m_ItemIcon.color = m_SoldOutColor;
		if (m_ExtendShopIcon != null)
		{
			m_ExtendShopIcon.color = m_SoldOutColor;
		}
		m_MoneyIcon.gameObject.SetActive(false);
		m_SoldOutText.gameObject.SetActive(true);
		m_FourText.gameObject.SetActive(false);

		// The width is reset to 200, or 220 for NYANKO, whose label uses a different text key.
		m_MoneyButton.width = 200.0f;
		m_SoldOutText.SetTextByKeyString("SHOP_SOLDOUT");
		if (m_ItemList == ItemList.NYANKO)
		{
			m_MoneyButton.width = 220.0f;
			m_SoldOutText.SetTextByKeyString("SHOP_SEARCHFOR");
		}
		m_SoldOutText.Color = m_SoldOutTextColor;

		// Disabling the collider blocks taps; SetUI and Hold enable it again.
		if(m_BoxCollider != null)
		{
			m_BoxCollider.enabled = false;
		}
		
		// NEWを外す
		PlayerController.RemoveNewShopItemList(m_ItemList);
		OptionIconAllOFF();
		// The item was removed from the new list just above, so NewChack turns the NEW badge off.
		NewChack();
	}

	// 持っているアイテムをツリーに追加したりすると、MaxCount入力に進むので
	// 個数表示にしておく。
	// どうしてもMaxCountに戻したくなったら、アイコンを再度クリックする
	public void Hold(int count)
	{
		// Replaces the price with the held count and the hold sprite. Widths are 200 for up to 5
		// digits and 240 for 6 or 7; for example, a count of 120000 (6 digits) gives 240 and x
		// -85. Longer counts keep the current width.
		m_MoneyIcon.gameObject.SetActive(true);
		m_HoldIcon.SetActive(true);
		m_PriceFont.SetText(UIController.GetItemCountText(count));

		if(m_BoxCollider != null)
		{
			m_BoxCollider.enabled = true;
		}

		m_MoneyButton.color = m_HoldTagColor;
		int strlen = count.ToString().Length;
		switch (strlen)
		{
		    case 1:
    		case 2:
    		case 3:
    		case 4:
    		case 5:
			    m_MoneyButton.width = 200.0f;
			    m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];;
			    break;
   			case 6:
   			case 7:
			    m_MoneyButton.width = 240.0f;
			    m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];;
			    break;
		}
		m_MoneyIcon.SetSprite(m_MoneyIcon.atlas, m_MoneyIcon.atlas.GetIndexByName("shop_icon_5"));
		m_MoneyIcon.scale = m_HoldScale;
		// Option badges are recomputed because SoldOut or NextOpen may have switched them all off.
		OptionIconCheck(m_ItemList);
	}

	/// <summary>
	/// Syncs the NEW badge with the player's new-item list.
	/// </summary>
	public void NewChack()
	{
		if(PlayerController.CheckNewShopItemList(m_ItemList))
		{
			m_NewIcon.SetActive(true);
		}
		else
		{
			m_NewIcon.SetActive(false);
		}
	}

	/// <summary>
	/// The first call clones the m_ExtendShop prefab under this entry and rebinds m_ExtendShop and
	/// m_ExtendShopIcon to the clone, so later calls reuse it. It then hides the normal icon,
	/// prices the entry from EXTENDSHOP's coin price, and marks it sold out at shop level 4.
	/// </summary>
	public void ShopUISet()
	{
		GameObject	obj;	
		if (m_ExtendShopIcon == null)
		{
			obj = Instantiate(m_ExtendShop.gameObject) as GameObject;
			obj.transform.parent = transform;
			obj.transform.localPosition = new Vector3(0, 0, -1);
			m_ExtendShop = obj.GetComponent<ExtendShopIconManager>();
			m_ExtendShopIcon = obj.GetComponent<exSprite>();
		}
		// Reset to white on every call, since SoldOut greys this sprite.
		m_ExtendShopIcon.color = Color.white;

		// Points m_BoxCollider at the clone, so a SoldOut reached below disables this collider
		// rather than the item icon's.
		m_BoxCollider = m_ExtendShop.GetComponent<BoxCollider>();
		m_ExtendShop.UISet();
		m_ItemIcon.gameObject.SetActive(false);

		m_Price = GameController.GetCoinPrice(ItemList.EXTENDSHOP);
		m_PriceFont.SetText(m_Price.ToString());

		int shoplevel = ShopLevelController.GetShopLevel();

		if(shoplevel == 4){
			SoldOut();
		}
		OptionIconAllOFF();
	}

	/// <summary>
	/// Shows the locked view: the item picture inside the unlock panel with its required level
	/// badges, plus an optional held count. SoldOut calls it with count 0 and an explicit level.
	/// </summary>
	public void NextOpen(int count=0, int unlockLevel=0)
	{
		m_ItemIcon.gameObject.SetActive(false);
		
		// A count of 0 hides the whole price tag. A positive count shows it as a held count, using
		// Hold's width table except that 6 digits give 220.
		if(count == 0)
		{
			m_HoldIcon.SetActive(false);
			m_MoneyButton.gameObject.SetActive(false);
		}else{
			m_HoldIcon.SetActive(true);
			m_MoneyButton.gameObject.SetActive(true);
			m_PriceFont.SetText(UIController.GetItemCountText(count));
			m_MoneyIcon.SetSprite(m_MoneyIcon.atlas, m_MoneyIcon.atlas.GetIndexByName("shop_icon_5"));
			m_MoneyIcon.scale = m_HoldScale;
			
			m_MoneyButton.color = m_HoldTagColor;
			int strlen = count.ToString().Length;
			switch (strlen)
			{
			case 1:
			    m_MoneyButton.width = 200.0f;
			    m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];
			    break;
		    case 2:
			    m_MoneyButton.width = 200.0f;
			    m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];
			    break;
		    case 3:
			    m_MoneyButton.width = 200.0f;
			    m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];
			    break;
		    case 4:
			    m_MoneyButton.width = 200.0f;
			    m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];
			    break;
		    case 5:
			    m_MoneyButton.width = 200.0f;
			    m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];
			    break;
		    case 6:
			    m_MoneyButton.width = 220.0f;
			    m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];
			    break;
		    case 7:
			    m_MoneyButton.width = 240.0f;
			    m_MoneyIcon.transform.localPosition = m_PricePosition[strlen - 1];
			    break;
			}
		}		
		
		m_UnlockObject.SetActive(true);
		// Cancels any earlier unlock-texture load before the sprite changes; the load restarts
		// below at LOW priority.
		m_UnlockTexture.CancelLoad();
		SpriteUtility.SetItemSprite(m_UnlockTexture, m_ItemList, ItemMaterialType.Default);

		ItemListParam.InnerClass	Param =  GameController.GetItemParam(m_ItemList);
		exSprite	left = NextUnlockLevelTexture[0];
		exSprite	right = NextUnlockLevelTexture[1];
		// The first call records the left badge's scene position, and every call resets the badge
		// to it before choosing a layout.
		if (!m_LeftUnlockPosSaved)
		{
			m_LeftUnlockBasePos = left.gameObject.transform.localPosition;
			m_LeftUnlockPosSaved = true;
		}
		left.gameObject.transform.localPosition = m_LeftUnlockBasePos;

		// There are three layouts. Fishing-level items other than SUSHISHOP show a fishing badge
		// plus a star, with the left badge moved 150 units right. SUSHISHOP and fishery boats show
		// the fishing badge alone. Everything else shows the star alone.
		if(Param.IsRequiredFishingLevel &&
			Param.ObjectName != ItemList.SUSHISHOP)
		{
			left.gameObject.SetActive(true);
			left.SetSprite(left.atlas, left.atlas.GetIndexByName("fishLevel"));
			right.gameObject.SetActive(true);
			right.SetSprite(right.atlas, right.atlas.GetIndexByName("iconStar"));

			Vector3	pos = left.gameObject.transform.localPosition;
			// The shift is applied to the base position restored above, so repeated calls keep
			// the icon in place.
			pos = new Vector3( pos.x + 150 , pos.y, pos.z );
			left.gameObject.transform.localPosition = pos;
		}
		else if(m_ItemList == ItemList.SUSHISHOP ||
				FisheryController.sInstance.IsFisheryBoatItem(m_ItemList))
		{
			// ノーマルの道具
			left.gameObject.SetActive(true);
			left.SetSprite(left.atlas, left.atlas.GetIndexByName("fishLevel"));
			right.gameObject.SetActive(false);
		}
		else
		{
			left.gameObject.SetActive(true);
			left.SetSprite(left.atlas, left.atlas.GetIndexByName("iconStar"));
			right.gameObject.SetActive(false);
		}
		GameController.ColorVariationDeco(m_ItemList,m_UnlockTexture);

		// Loaded directly rather than through LateUpdate, so the lock picture appears even when
		// the entry is already READY.
		m_UnlockTexture.LoadDynamicSprite(ResourceLoader.PRIORITY.LOW);


		// アイコンのサイズを調整
		float IconBase = 0f;
		float ScaleRate = 0f;
		// Same fit as in SetUI, but to 120 units: a 60x240 texture gives a scale of 0.5.
		if(m_UnlockTexture.width - m_UnlockTexture.height < 0)
		{
			IconBase = m_UnlockTexture.height;
		}
		else
		{
			IconBase = m_UnlockTexture.width;
		}
		if(IconBase == 0) IconBase = 1;		// 0除算防止
		ScaleRate =  120f / IconBase;
	
		m_UnlockTexture.scale = new Vector2(ScaleRate, ScaleRate);


		// A plain item with no explicit level shows m_UnLockLevel from the last SetUI, replaced by
		// 7 for SUSHISHOP or by the boat's fishing level for fishery boats.
		if (unlockLevel == 0 && ! Param.IsRequiredFishingLevel)
		{
			m_UnlockLevel[0].SetText(m_UnLockLevel.ToString());

			if (m_ItemList == ItemList.SUSHISHOP)
			{
				m_UnlockLevel[0].SetText(7.ToString());
			}
			else if(FisheryController.sInstance.IsFisheryBoatItem(m_ItemList))
			{
				m_UnlockLevel[0].SetText(FisheryController.sInstance.GetBoatParamByName(m_ItemList).UnlockFishingLevel.ToString());
			}
		}
		else if(Param.IsRequiredFishingLevel)
		{
			m_UnlockLevel[0].SetText(m_UnlockFishingLevel.ToString());

			if(unlockLevel == 0)
			{
				if(m_UnLockLevel != 0)
				{
					m_UnlockLevel[1].SetText(m_UnLockLevel.ToString());
				}
			}
			else
			{
				m_UnlockLevel[1].SetText(unlockLevel.ToString());
			}
		}
		else
		{
			// Any remaining case is a non-fishing item with an explicit level, which is shown in
			// slot 0 as given.
			m_UnlockLevel[0].SetText(unlockLevel.ToString());
		}
		OptionIconAllOFF();
	}

	/// <summary>
	/// Destroys this entry's whole GameObject; Unity carries this out at the end of the current
	/// frame.
	/// </summary>
	public void Destroy()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Used by SoldOut, ShopUISet and NextOpen, where option badges should not show.
	/// </summary>
	public void OptionIconAllOFF()
	{
		m_CatOptionIcon.SetActive(false);
		m_SoundOptionIcon.SetActive(false);
		m_TileOptionIcon.SetActive(false);
		m_CatSoundOptionIcon.SetActive(false);
		m_CatTileOptionIcon.SetActive(false);
	}

	//引数に持たせてあるItemを元にIconのOption付与を分ける。
	public void OptionIconCheck(ItemList item)
	{
		// All five badges are hidden first, then at most one is shown, picked by the cat, sound
		// and tile flags of the item's Param entry: cat only, sound only, tile only, cat plus
		// sound, or cat plus tile. Sound plus tile, all three, or none leaves every badge off.
		m_CatOptionIcon.SetActive(false);
		m_SoundOptionIcon.SetActive(false);
		m_TileOptionIcon.SetActive(false);
		m_CatSoundOptionIcon.SetActive(false);
		m_CatTileOptionIcon.SetActive(false);

		if(GameController.sInstance.m_ItemList.Param[ (int)item].InvolvedWithCatFalg &&
		   !GameController.sInstance.m_ItemList.Param[ (int)item].SoundDecoPartsFalg &&
		   !GameController.sInstance.m_ItemList.Param[ (int)item].TileDecoPartsFlag )
			{
			m_CatOptionIcon.SetActive(true);
		}
		else if( !GameController.sInstance.m_ItemList.Param[ (int)item].InvolvedWithCatFalg &&
				GameController.sInstance.m_ItemList.Param[ (int)item].SoundDecoPartsFalg &&
				!GameController.sInstance.m_ItemList.Param[ (int)item].TileDecoPartsFlag )
		{
			m_SoundOptionIcon.SetActive(true);
		}
		else if( !GameController.sInstance.m_ItemList.Param[ (int)item].InvolvedWithCatFalg &&
				!GameController.sInstance.m_ItemList.Param[ (int)item].SoundDecoPartsFalg &&
				GameController.sInstance.m_ItemList.Param[ (int)item].TileDecoPartsFlag )
		{
			m_TileOptionIcon.SetActive(true);
		}
		else if( GameController.sInstance.m_ItemList.Param[ (int)item].InvolvedWithCatFalg &&
				GameController.sInstance.m_ItemList.Param[ (int)item].SoundDecoPartsFalg &&
				!GameController.sInstance.m_ItemList.Param[ (int)item].TileDecoPartsFlag )
		{
			m_CatSoundOptionIcon.SetActive(true);
		}
		else if( GameController.sInstance.m_ItemList.Param[ (int)item].InvolvedWithCatFalg &&
				!GameController.sInstance.m_ItemList.Param[ (int)item].SoundDecoPartsFalg &&
				GameController.sInstance.m_ItemList.Param[ (int)item].TileDecoPartsFlag )
		{
			m_CatTileOptionIcon.SetActive(true);
		}


	}
}
