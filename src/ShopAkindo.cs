using System.Collections.Generic;
using DynamicAtlas;
using UnityEngine;


public class ShopAkindo : ShopIconHelper
{
	public TextMeshHelper m_AkindoText;

	public TextMeshHelper m_PriceText;

	public TextMeshHelper m_NameText;

	public exSprite m_IconTexture;

	public GameObject m_BuyButton;

	public GameObject m_NotBuyButton;

	public TextMeshHelper m_BuyButtonText;

	public TextMeshHelper m_NotBuyButtonText;

	public exSprite m_PriceIcon;

	/// <summary>
	/// Amount shown in m_PriceText. Its digit count also selects the price icon position at the end
	/// of SetUI.
	/// </summary>
	private int m_Price;

	/// <summary>
	/// Created on the first SetUI call that finds an atlas on the icon, then reused as the icon's
	/// mesh on later calls.
	/// </summary>
	private Mesh m_DynamicMesh;

	private Mesh m_StaticMesh;

	public TextMeshHelper m_OptionInvolvedWithCatText;

	public GameObject m_OptionInvolvedWithCat;

	public exSpriteBorder m_OptionInvolvedWithCatBg;

	public GameObject m_OptionSoundDecoParts;

	public exSpriteBorder m_OptionSoundDecoPartsBg;

	public GameObject m_OptionTileDecoParts;

	public exSpriteBorder m_OptionTileDecoPartsBg;

	public GameObject m_OptionFunassyiDecoparts;

	public exSpriteBorder m_OptionFunassyiDecopartsBg;

	public GameObject m_OptionGachapinDecoparts;

	public exSpriteBorder m_OptionGachapinDecopartsBg;

	public GameObject m_OptionMukkuDecoparts;

	public exSpriteBorder m_OptionMukkuDecopartsBg;

	public GameObject m_OptionPKidsDecoparts;

	public exSpriteBorder m_OptionPKidsDecopartsBg;

	[SerializeField]
	private Vector3 m_FirstOptionPosition;

	[SerializeField]
	private Vector3 m_FirstOptionDefaultPosition;

	[SerializeField]
	private Vector3 m_SecondOptionPosition;

	[SerializeField]
	private Vector3 m_SecondOptionDefaultPosition;

	[SerializeField]
	private Vector3 m_ThirdOptionPosition;

	[SerializeField]
	private Vector3 m_ThirdOptionDefaultPosition;

	/// <summary>
	/// Background height restored on every option panel by ResetOptionParam.
	/// </summary>
	[SerializeField]
	private float m_OptionBgDefaultHeight;

	[SerializeField]
	private float m_OptionBgHeight;

	[SerializeField]
	private exSprite[] m_ItemOptions;

	public ExtendShopIconManager m_ExtendShopIcon;

	public TextMeshHelper m_CopyRightText;

	/// <summary>
	/// Indexed by the integer value of AkindoShopType to place the buy button.
	/// </summary>
	private Vector3[] m_ButtonPosition = new Vector3[]
	{
		new Vector3(150f, -205f, -1f),
		new Vector3(0f, -205f, -1f)
	};

	private Vector3[] m_ExtendShopIconPosition = new Vector3[]
	{
		new Vector3(-255f, 85f, -1f),
		new Vector3(-255f, 85f, -1f),
		new Vector3(-255f, 85f, -1f),
		new Vector3(-255f, 85f, -1f)
	};

	private Vector3[] m_ExtendShopIconScale = new Vector3[]
	{
		new Vector3(0.75f, 0.75f, 1f),
		new Vector3(0.65f, 0.65f, 1f),
		new Vector3(0.65f, 0.65f, 1f),
		new Vector3(0.6f, 0.6f, 1f)
	};

	private Vector3[] m_ShopBgPosition = new Vector3[]
	{
		new Vector3(50f, -75f, 1f),
		new Vector3(50f, -75f, 1f),
		new Vector3(50f, -75f, 1f),
		new Vector3(50f, -75f, 1f)
	};

	/// <summary>
	/// One price icon position per price length from 1 to 8 characters, where the index is the
	/// length minus 1.
	/// </summary>
	private Vector3[] m_PricePosition = new Vector3[]
	{
		new Vector3(60f, -20f, -1f),
		new Vector3(60f, -20f, -1f),
		new Vector3(60f, -20f, -1f),
		new Vector3(60f, -20f, -1f),
		new Vector3(60f, -20f, -1f),
		new Vector3(60f, -20f, -1f),
		new Vector3(60f, -20f, -1f),
		new Vector3(60f, -20f, -1f)
	};

	public Color BLACK = Color.white;

	public Color BROWN = Color.white;

	public Color RED = Color.white;

	public Color BLUE = Color.white;

	public Color YELLOW = Color.white;

	/// <summary>
	/// OptionCheck fills m_OptionList and m_OptionBgList in pairs, so entry i of each belongs to
	/// the same option.
	/// </summary>
	public List<GameObject> m_OptionList;

	public List<exSpriteBorder> m_OptionBgList;

	private void Start()
	{
	}

	public void SetUI(ItemList item, AkindoShopType type)
	{
		// The icon starts left of centre. Only the stored-item case below moves it to x = 0.
		this.m_IconTexture.transform.localPosition = new Vector3(-120f, -20f, -1f);
		ItemListParam itemList = GameController.sInstance.m_ItemList;
		// The SHOP path shows both buttons and a price with its currency icon. The other path
		// shows only the buy button with a coin price.
		if (type == AkindoShopType.SHOP)
		{
			if (itemList.Param[(int)item].IsSiloItem)
			{
				this.m_AkindoText.SetTextByKeyString("AKINDO_LOST_PURCHASE_TEXT", true, string.Empty);
			}
			else
			{
				this.m_AkindoText.SetTextByKeyString("AKINDO_PURCHASE_TEXT", true, string.Empty);
			}
			this.m_NotBuyButtonText.SetTextByKeyString("SHOP_NOTBUY", true, string.Empty);
			this.m_BuyButtonText.SetTextByKeyString("SHOP_BUY", true, string.Empty);
			this.m_BuyButton.SetActive(true);
			this.m_BuyButton.transform.localPosition = this.m_ButtonPosition[(int)type];
			this.m_NotBuyButton.SetActive(true);
			this.m_PriceIcon.gameObject.SetActive(true);
			this.m_PriceText.gameObject.SetActive(true);
			int coinPrice = GameController.GetCoinPrice(item);
			int rubyPrice = GameController.GetRubyPrice(item);
			int eventId = GameController.GetEventId(item);
			int eventCurrencyPrice = GameController.GetEventCurrencyPrice(item);
			// Price source order: the event currency price whenever eventId is above 0, else the
			// ruby price when the coin price is -1, else the coin price. Event ids other than 1 to
			// 3 keep the previous icon sprite but still take the event price and the 0.6 scale.
			if (eventId > 0)
			{
				this.m_Price = eventCurrencyPrice;
				switch (eventId)
				{
				case 1:
					SpriteUtility.SetSpriteFromName(this.m_PriceIcon, "IconAtlasSnoopyCoin", ItemMaterialType.Default);
					break;
				case 2:
					// The pending load is cancelled before switching to a dynamically loaded
					// sprite, so a load for the previous sprite cannot finish over it.
					this.m_PriceIcon.CancelLoad();
					SpriteUtility.SetSpriteFromName(this.m_PriceIcon, "Item1908", ItemMaterialType.Default);
					this.m_PriceIcon.LoadDynamicSprite(ResourceLoader.PRIORITY.HIGH);
					DynamicSpriteManager.NotifyBlitComplete(this.m_PriceIcon, "Item1908");
					break;
				case 3:
					this.m_PriceIcon.CancelLoad();
					SpriteUtility.SetSpriteFromName(this.m_PriceIcon, "Item2213", ItemMaterialType.Default);
					this.m_PriceIcon.LoadDynamicSprite(ResourceLoader.PRIORITY.HIGH);
					DynamicSpriteManager.NotifyBlitComplete(this.m_PriceIcon, "Item2213");
					break;
				}
				this.m_PriceIcon.scale = new Vector2(0.6f, 0.6f);
			}
			else if (coinPrice == -1)
			{
				this.m_Price = rubyPrice;
				SpriteUtility.SetSpriteFromName(this.m_PriceIcon, "IconAtlasRuby", ItemMaterialType.Default);
				this.m_PriceIcon.scale = new Vector2(1f, 1f);
			}
			else
			{
				this.m_Price = coinPrice;
				SpriteUtility.SetSpriteFromName(this.m_PriceIcon, "IconAtlasCoin", ItemMaterialType.Default);
				this.m_PriceIcon.scale = new Vector2(1f, 1f);
			}
			this.m_PriceText.SetText(this.m_Price.ToString());
			// The name text key is the enum name of the item's ObjectName.
			this.m_NameText.SetTextByKeyString(itemList.Param[(int)item].ObjectName.ToString(), true, string.Empty);
			this.m_NameText.transform.localPosition = new Vector3(0f, 115f, -2f);
			// The 10-pack axe and pickaxe use the single item's icon. The original item is still
			// used for price, name and colour variation.
			ItemList item2 = item;
			if (item == ItemList.AX10)
			{
				item2 = ItemList.AX;
			}
			else if (item == ItemList.PICKAX10)
			{
				item2 = ItemList.PICKAX;
			}
			// Loading is started by hand at CURRENT priority. Renderer and sprite are disabled so
			// nothing shows before LateUpdate sees the load complete.
			this.m_IconTexture.dynamicAtlasAutoLoad = false;
			this.m_IconTexture.loadAsync = true;
			this.m_IconTexture.CancelLoad();
			SpriteUtility.SetItemSprite(this.m_IconTexture, item2, ItemMaterialType.Default);
			this.m_IconTexture.color = Color.white;
			GameController.ColorVariationDeco(item, this.m_IconTexture);
			this.m_IconTexture.LoadDynamicSprite(ResourceLoader.PRIORITY.CURRENT);
			this.m_IconTexture.SetDynamicSpritePriority(ResourceLoader.PRIORITY.CURRENT);
			this.m_IconTexture.GetComponent<Renderer>().enabled = false;
			this.m_IconTexture.enabled = false;
			// When an atlas is set, the icon draws into m_DynamicMesh, which is allocated only
			// once.
			if (this.m_IconTexture.atlas != null)
			{
				if (this.m_DynamicMesh == null)
				{
					this.m_DynamicMesh = new Mesh();
				}
				this.m_IconTexture.meshFilter.mesh = this.m_DynamicMesh;
			}
			float longerSide = 0f;
			float scale = 0f;
			// Fits the longer side to 180 units. Width 90 and height 120 give longerSide 120 and
			// scale 1.5; equal sides use the width.
			if (this.m_IconTexture.width - this.m_IconTexture.height < 0f)
			{
				longerSide = this.m_IconTexture.height;
			}
			else
			{
				longerSide = this.m_IconTexture.width;
			}
			scale = 180f / longerSide;
			this.m_IconTexture.scale = new Vector2(scale, scale);
			ItemList itemList2 = item;
			// Listed items replace the fitted scale with a fixed one. HINADOLL's negative x
			// mirrors its icon horizontally.
			switch (itemList2)
			{
			case ItemList.PUBCHAIR:
				this.m_IconTexture.scale = new Vector2(1.4f, 1.4f);
				break;
			case ItemList.HOSSHI:
			case ItemList.ROCKSTARDECO:
				this.m_IconTexture.scale = new Vector2(1.2f, 1.2f);
				break;
			case ItemList.HINADOLL:
				this.m_IconTexture.scale = new Vector2(-1.6f, 1.6f);
				break;
			case ItemList.ILLUMINATIONCHRISTMASTREE:
				this.m_IconTexture.scale = new Vector2(1.5f, 1.5f);
				break;
			case ItemList.CHRISTMASPRESENTBOX:
				this.m_IconTexture.scale = new Vector2(1.7f, 1.7f);
				break;
			case ItemList.WEDDINGCHAIRBACK:
			case ItemList.BIGROCKSTARDECO:
				this.m_IconTexture.scale = new Vector2(1.8f, 1.8f);
				break;
			case ItemList.BIGPOND:
			case ItemList.TURRET:
			case ItemList.CINDERELLACASTLE:
				this.m_IconTexture.scale = new Vector2(2.2f, 2.2f);
				break;
			case ItemList.SCHOOLPIPECHAIRBACK:
				this.m_IconTexture.scale = new Vector2(2f, 2f);
				break;
			case ItemList.PINWHEELYELLOW:
			case ItemList.PINWHEELORANGE:
			case ItemList.PINWHEELRED:
			case ItemList.PINWHEELPINK:
			case ItemList.PINWHEELLIGHTPINK:
			case ItemList.PINWHEELPURPLE:
			case ItemList.PINWHEELBLUE:
			case ItemList.PINWHEELLIGHTBLUE:
			case ItemList.PINWHEELGREEN:
			case ItemList.PINWHEELWHITE:
			case ItemList.MERRYGOROUNDCHRISTMAS:
			case ItemList.SALARDEUYUNI:
				this.m_IconTexture.scale = new Vector2(2f, 2f);
				break;
			case ItemList.REDLEAVESPOND:
				this.m_IconTexture.scale = new Vector2(0.8f, 0.8f);
				break;
			case ItemList.FOOTBALLBLUE:
			case ItemList.FOOTBALLYELLOW:
				this.m_IconTexture.scale = new Vector2(1.3f, 1.3f);
				break;
			}
			this.m_ExtendShopIcon.gameObject.SetActive(false);
			// The renderer is switched off again after the base class's option check, so the icon
			// still appears only through LateUpdate.
			base.ItemIconOptionCheck(this.m_ItemOptions, this.m_IconTexture, item, this);
			this.m_IconTexture.GetComponent<Renderer>().enabled = false;
			// Every option has its pending load cancelled. Only options active in the hierarchy
			// start a new load, and they are hidden until LateUpdate sees them loaded.
			for (int i = 0; i < this.m_ItemOptions.Length; i++)
			{
				this.m_ItemOptions[i].CancelLoad();
				if (this.m_ItemOptions[i].gameObject.activeInHierarchy)
				{
					this.m_ItemOptions[i].LoadDynamicSprite(ResourceLoader.PRIORITY.CURRENT);
					this.m_ItemOptions[i].SetDynamicSpritePriority(ResourceLoader.PRIORITY.CURRENT);
					this.m_ItemOptions[i].enabled = false;
				}
			}
			// NYANKO and EXTENDSHOP reuse the dialog with their own wording and take the coin
			// price, replacing the price picked above.
			if (item == ItemList.NYANKO)
			{
				this.m_Price = GameController.GetCoinPrice(item);
				this.m_PriceText.SetText(this.m_Price.ToString());
				this.m_AkindoText.SetTextByKeyString("AKINDO_PURCHASE_TEXT2", true, string.Empty);
				this.m_NotBuyButtonText.SetTextByKeyString("SHOP_NOTMOVE", true, string.Empty);
				this.m_BuyButtonText.SetTextByKeyString("SHOP_MOVE", true, string.Empty);
				this.m_NameText.SetTextByKeyString("SHOP_MOVE_NAME", true, string.Empty);
			}
			else if (item == ItemList.EXTENDSHOP)
			{
				this.m_ExtendShopIcon.gameObject.SetActive(true);
				this.m_Price = GameController.GetCoinPrice(item);
				this.m_PriceText.SetText(this.m_Price.ToString());
				this.m_AkindoText.SetTextByKeyString("AKINDO_EXTEND_SHOP_TEXT", true, string.Empty);
				this.m_NotBuyButtonText.SetTextByKeyString("SHOP_NOTEXTEND", true, string.Empty);
				this.m_BuyButtonText.SetTextByKeyString("SHOP_EXTEND", true, string.Empty);
				this.m_NameText.SetTextByKeyString("EXTENDTITLE", true, string.Empty);
				this.m_ExtendShopIcon.UISet();
			}
			else if (itemList.Param[(int)item].ShopType == ShopType.DECORATION || itemList.Param[(int)item].ShopType == ShopType.SEASON || itemList.Param[(int)item].ShopType == ShopType.NONSEASON || itemList.Param[(int)item].ObjectName == ItemList.FIELD || itemList.Param[(int)item].ObjectName == ItemList.FLOWERBED)
			{
				if (PlayerController.InBox(itemList.Param[(int)item].ObjectName))
				{
					this.m_IconTexture.transform.localPosition = new Vector3(0f, -20f, -1f);
					this.m_PriceIcon.gameObject.SetActive(false);
					this.m_AkindoText.SetTextByKeyString("AKINDO_REPOSIT", true, string.Empty);
					this.m_NotBuyButtonText.SetTextByKeyString("SHOP_NOTPUT", true, string.Empty);
					this.m_BuyButtonText.SetTextByKeyString("SHOP_PUT", true, string.Empty);
				}
			}
		}
		else
		{
			// Non-shop path: a single buy button with SHOP_GET text, the not-buy button hidden,
			// and a coin price with the coin icon. The icon gets the same 180-unit fit but no
			// per-item scale overrides or axe substitution.
			this.m_AkindoText.SetTextByKeyString("AKINDO_LOST_PRESENT_TEXT", true, string.Empty);
			this.m_BuyButtonText.SetTextByKeyString("SHOP_GET", true, string.Empty);
			this.m_BuyButton.SetActive(true);
			this.m_BuyButton.transform.localPosition = this.m_ButtonPosition[(int)type];
			this.m_NotBuyButton.SetActive(false);
			this.m_PriceText.gameObject.SetActive(true);
			this.m_Price = GameController.GetCoinPrice(item);
			this.m_PriceText.SetText(this.m_Price.ToString());
			this.m_NameText.SetTextByKeyString(itemList.Param[(int)item].ObjectName.ToString(), true, string.Empty);
			this.m_NameText.transform.localPosition = new Vector3(0f, 115f, -2f);
			this.m_IconTexture.dynamicAtlasAutoLoad = false;
			this.m_IconTexture.loadAsync = true;
			// Unlike the SHOP path, this path re-activates the icon object before loading it.
			this.m_IconTexture.gameObject.SetActive(true);
			this.m_IconTexture.color = Color.white;
			SpriteUtility.SetSpriteFromName(this.m_PriceIcon, "IconAtlasCoin", ItemMaterialType.Default);
			this.m_PriceIcon.scale = new Vector2(1f, 1f);
			this.m_ExtendShopIcon.gameObject.SetActive(false);
			this.m_IconTexture.CancelLoad();
			SpriteUtility.SetItemSprite(this.m_IconTexture, item, ItemMaterialType.Default);
			this.m_IconTexture.LoadDynamicSprite(ResourceLoader.PRIORITY.CURRENT);
			this.m_IconTexture.SetDynamicSpritePriority(ResourceLoader.PRIORITY.CURRENT);
			this.m_IconTexture.GetComponent<Renderer>().enabled = false;
			this.m_IconTexture.enabled = false;
			if (this.m_IconTexture.atlas != null)
			{
				if (this.m_DynamicMesh == null)
				{
					this.m_DynamicMesh = new Mesh();
				}
				this.m_IconTexture.meshFilter.mesh = this.m_DynamicMesh;
			}
			float longerSide2 = 0f;
			float scale2 = 0f;
			if (this.m_IconTexture.width - this.m_IconTexture.height < 0f)
			{
				longerSide2 = this.m_IconTexture.height;
			}
			else
			{
				longerSide2 = this.m_IconTexture.width;
			}
			scale2 = 180f / longerSide2;
			this.m_IconTexture.scale = new Vector2(scale2, scale2);
			base.ItemIconOptionCheck(this.m_ItemOptions, this.m_IconTexture, item, this);
			for (int j = 0; j < this.m_ItemOptions.Length; j++)
			{
				this.m_ItemOptions[j].CancelLoad();
				if (this.m_ItemOptions[j].gameObject.activeInHierarchy)
				{
					this.m_ItemOptions[j].LoadDynamicSprite(ResourceLoader.PRIORITY.CURRENT);
					this.m_ItemOptions[j].SetDynamicSpritePriority(ResourceLoader.PRIORITY.CURRENT);
					this.m_ItemOptions[j].enabled = false;
				}
			}
		}
		// Places the price icon by price length: 1500 is 4 characters and uses m_PricePosition[3].
		// A price of -1 counts its minus sign as 2 characters. Lengths above 8 leave the icon
		// where it was.
		int priceDigits = this.m_Price.ToString().Length;
		switch (priceDigits)
		{
		case 1:
			this.m_PriceIcon.transform.localPosition = this.m_PricePosition[priceDigits - 1];
			break;
		case 2:
			this.m_PriceIcon.transform.localPosition = this.m_PricePosition[priceDigits - 1];
			break;
		case 3:
			this.m_PriceIcon.transform.localPosition = this.m_PricePosition[priceDigits - 1];
			break;
		case 4:
			this.m_PriceIcon.transform.localPosition = this.m_PricePosition[priceDigits - 1];
			break;
		case 5:
			this.m_PriceIcon.transform.localPosition = this.m_PricePosition[priceDigits - 1];
			break;
		case 6:
			this.m_PriceIcon.transform.localPosition = this.m_PricePosition[priceDigits - 1];
			break;
		case 7:
			this.m_PriceIcon.transform.localPosition = this.m_PricePosition[priceDigits - 1];
			break;
		case 8:
			this.m_PriceIcon.transform.localPosition = this.m_PricePosition[priceDigits - 1];
			break;
		}
		// Options are rebuilt on every call, so panels from a previously shown item do not remain.
		this.OptionCheck(item);
		switch (itemList.Param[(int)item].CopyRightType)
		{
		case CopyRightType.SNOOPY:
			this.m_CopyRightText.gameObject.SetActive(true);
			this.m_CopyRightText.SetTextByKeyString("COPYRIGHT_PEANUTS", true, string.Empty);
			this.m_AkindoText.SetText(string.Format(GameString.GetString("AKINDO_PURCHASE_TEXT3", false, true), EventController.SNOOPY_DECOPARTS_END_DATE));
			break;
		case CopyRightType.FUNASSYI:
			this.m_CopyRightText.gameObject.SetActive(true);
			this.m_CopyRightText.SetTextByKeyString("COPYRIGHT_FUNASSYI", true, string.Empty);
			this.m_AkindoText.SetTextByKeyString("AKINDO_PURCHASE_TEXT4", true, string.Empty);
			break;
		case CopyRightType.PKIDS:
			this.m_CopyRightText.gameObject.SetActive(true);
			this.m_CopyRightText.SetTextByKeyString("COPYRIGHT_PKIDS", true, string.Empty);
			this.m_AkindoText.SetTextByKeyString("AKINDO_PURCHASE_TEXT4", true, string.Empty);
			break;
		default:
			this.m_CopyRightText.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Needs the option GameObjects, their backgrounds and both lists assigned. Flags are checked
	/// in a fixed order of cat, sound and tile, which is also the order the entries land in the
	/// lists.
	/// </summary>
	public void OptionCheck(ItemList item)
	{
		this.ResetOptionParam();
		if (GameController.sInstance.m_ItemList.Param[(int)item].InvolvedWithCatFalg)
		{
			this.m_OptionInvolvedWithCat.SetActive(true);
			this.m_OptionInvolvedWithCatText.SetTextByKeyString("SHOPADDCATTEXT", true, string.Empty);
			this.m_OptionList.Add(this.m_OptionInvolvedWithCat);
			this.m_OptionBgList.Add(this.m_OptionInvolvedWithCatBg);
		}
		if (GameController.sInstance.m_ItemList.Param[(int)item].SoundDecoPartsFalg)
		{
			this.m_OptionSoundDecoParts.SetActive(true);
			this.m_OptionList.Add(this.m_OptionSoundDecoParts);
			this.m_OptionBgList.Add(this.m_OptionSoundDecoPartsBg);
		}
		if (GameController.sInstance.m_ItemList.Param[(int)item].TileDecoPartsFlag)
		{
			this.m_OptionTileDecoParts.SetActive(true);
			this.m_OptionList.Add(this.m_OptionTileDecoParts);
			this.m_OptionBgList.Add(this.m_OptionTileDecoPartsBg);
		}
	}

	/// <summary>
	/// Returns all seven option panels to hidden, their default positions and the default
	/// background height. The cat panel uses the second default position; every other panel uses
	/// the first.
	/// </summary>
	public void ResetOptionParam()
	{
		if (this.m_OptionList.Count != 0)
		{
			this.m_OptionList.Clear();
		}
		if (this.m_OptionBgList.Count != 0)
		{
			this.m_OptionBgList.Clear();
		}
		this.m_OptionInvolvedWithCat.transform.localPosition = this.m_SecondOptionDefaultPosition;
		this.m_OptionInvolvedWithCatBg.height = this.m_OptionBgDefaultHeight;
		this.m_OptionInvolvedWithCat.SetActive(false);
		this.m_OptionSoundDecoParts.transform.localPosition = this.m_FirstOptionDefaultPosition;
		this.m_OptionSoundDecoPartsBg.height = this.m_OptionBgDefaultHeight;
		this.m_OptionSoundDecoParts.SetActive(false);
		this.m_OptionTileDecoParts.transform.localPosition = this.m_FirstOptionDefaultPosition;
		this.m_OptionTileDecoPartsBg.height = this.m_OptionBgDefaultHeight;
		this.m_OptionTileDecoParts.SetActive(false);
		this.m_OptionFunassyiDecoparts.transform.localPosition = this.m_FirstOptionDefaultPosition;
		this.m_OptionFunassyiDecopartsBg.height = this.m_OptionBgDefaultHeight;
		this.m_OptionFunassyiDecoparts.SetActive(false);
		this.m_OptionGachapinDecoparts.transform.localPosition = this.m_FirstOptionDefaultPosition;
		this.m_OptionGachapinDecopartsBg.height = this.m_OptionBgDefaultHeight;
		this.m_OptionGachapinDecoparts.SetActive(false);
		this.m_OptionMukkuDecoparts.transform.localPosition = this.m_FirstOptionDefaultPosition;
		this.m_OptionMukkuDecopartsBg.height = this.m_OptionBgDefaultHeight;
		this.m_OptionMukkuDecoparts.SetActive(false);
		this.m_OptionPKidsDecoparts.transform.localPosition = this.m_FirstOptionDefaultPosition;
		this.m_OptionPKidsDecopartsBg.height = this.m_OptionBgDefaultHeight;
		this.m_OptionPKidsDecoparts.SetActive(false);
	}

	/// <summary>
	/// Runs every frame to finish the deferred display that SetUI started.
	/// </summary>
	private void LateUpdate()
	{
		// A price icon with no mesh gets a new empty one.
		if (this.m_PriceIcon != null && this.m_PriceIcon.meshFilter.mesh == null)
		{
			this.m_PriceIcon.meshFilter.mesh = new Mesh();
		}
		if (this.m_IconTexture != null)
		{
			// A loaded icon whose blit is confirmed gets its renderer switched on and a pre-render
			// pass.
			if (this.m_IconTexture.IsLoadComplete() && DynamicSpriteManager.NotifyBlitComplete(this.m_IconTexture))
			{
				if (this.m_IconTexture.GetComponent<Renderer>().enabled)
				{
					this.m_IconTexture.enabled = true;
				}
				this.m_IconTexture.GetComponent<Renderer>().enabled = true;
				this.m_IconTexture.OnPreRender();
			}
			// Icons from a non-dynamic atlas are enabled, committed and prepared every frame,
			// whether or not the load check above passed.
			if (this.m_IconTexture.atlas != null && !this.m_IconTexture.atlas.dynamic)
			{
				this.m_IconTexture.enabled = true;
				this.m_IconTexture.Commit();
				this.m_IconTexture.OnPreRender();
			}
		}
		if (this.m_ItemOptions != null)
		{
			// Each option sprite that is active in the hierarchy is enabled once its load
			// completes. Inactive ones are left as they are.
			for (int i = 0; i < this.m_ItemOptions.Length; i++)
			{
				if (this.m_ItemOptions[i].gameObject.activeInHierarchy && this.m_ItemOptions[i].IsLoadComplete())
				{
					DynamicSpriteManager.NotifyBlitComplete(this.m_ItemOptions[i]);
					this.m_ItemOptions[i].enabled = true;
				}
			}
		}
	}
}
