/*
 * Runs a dialog where the player tries accessories on a preview character before confirming them.
 * StartOpen builds the dialog in a fixed order. It clears the try-on cache and reloads the
 * assortment through an abstract hook when the network data changed. It then has the subclass fill
 * the registered-part dictionaries and builds shelves, badges and mannequins for each category. A
 * tapped mannequin button is routed by its name prefix to a coroutine that toggles that wear in
 * m_CachedWearingWear, swaps out cached wear of the same part group, plays effects and then
 * updates the preview character and the OK button label. Shelf and mannequin dictionaries are
 * shared by generation, tutorial lookups and the scroll limit.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Subclasses must supply ReloadAssortment and LoadRegisteredWearAccessoryInfo. They may override
/// the recommend-shelf hooks and SetWearMannequinPrice to change what is generated and shown.
/// </summary>
public abstract class AccessoryDialogBase : DialogBase
{
	#region Prefabs
	[SerializeField] protected Prefabs m_Prefabs;
	[Serializable]
	public class Prefabs
	{
		public GameObject AccessoryMannequin;
		public GameObject RecommendShelf;
		public GameObject HeadShelf;
		public GameObject FaceShelf;
		public GameObject BodyShelf;
	}
	
	/// <summary>
	/// Parent for every spawned smoke and star effect; its children are destroyed in both StartOpen
	/// and StartClose, so effects never outlive one opening.
	/// </summary>
	[SerializeField] Transform m_ParticleTarget;
	[SerializeField] Vector3 m_SmokeParticleUIPos;
	[SerializeField] protected GameObject m_SmokeParticleUIPrefab;
	[SerializeField] Vector3 m_ColorfulStarParticleUIPos;
	[SerializeField] protected GameObject m_ColorfulStarParticleUIPrefab;
	/// <summary>
	/// Played with the clip "FittingRoom" on every mannequin tap.
	/// </summary>
	[SerializeField] protected Animation m_FittingRoomAnime;
	/// <summary>
	/// Each badge is reparented onto the first shelf of its category by the Reposit*Badge methods.
	/// </summary>
	[SerializeField] protected Badges m_Badges;
	[Serializable]
	public class Badges
	{
		public GameObject Recommend;
		public GameObject Head;
		public GameObject Face;
		public GameObject Body;
	}
	/// <summary>
	/// The m_UICharacter* fields drive the preview character inside the dialog, while
	/// m_GameCharacter* below is the in-game character that results are written to.
	/// </summary>
	[SerializeField] protected Character m_UICharacter;
	[SerializeField] protected CharacterAccessoryManager m_UICharacterAccessory;
	[SerializeField] protected UICharacterButtonReaction m_UICharacterButtonReaction;
	[SerializeField] protected CharacterAnimeManager m_UICharacterAnime;
	[SerializeField] protected TextMeshHelper m_CharacterName;
	[SerializeField] protected GameObject m_OKButton;
	[SerializeField] protected TextMeshHelper m_OKButtonText;
	#endregion

	#region Fields
	/// <summary>
	/// Mannequins per shelf row; MAX_NUMBER_OF_COLUMN - 1 is also the DISPLAY_POSITIONS row used
	/// for a full row.
	/// </summary>
	protected static readonly int MAX_NUMBER_OF_COLUMN = 4;
	/// <summary>
	/// x and z are used as is; y is multiplied by a shelf's overall index, so the shelf at overall
	/// index 2 sits at y = -700.
	/// </summary>
	protected static readonly Vector3 SHELF_POSITION_COEFFICIENT = new Vector3(-100f, -350f, -1f);
	/// <summary>
	/// Local offset of a badge on its category's first shelf.
	/// </summary>
	protected static readonly Vector3 BADGE_POSITION_OFFSET = new Vector3(-430f, 185f, -0.1f);
	
	/// <summary>
	/// Row r holds the x positions for a row of r + 1 mannequins; the Vector3.zero entries past r
	/// are never selected by GetDisplayPosition.
	/// </summary>
	protected static readonly Vector3[,] DISPLAY_POSITIONS = new Vector3[,] 
	{
		// 0
		{
			new Vector3(0, 0, -1),
			Vector3.zero,
			Vector3.zero,
			Vector3.zero,
		},
		// 1
		{
			new Vector3(-120, 0, -1),
			new Vector3(120, 0, -1),
			Vector3.zero,
			Vector3.zero,
		},
		// 2
		{
			new Vector3(-230, 0, -1),
			new Vector3(0, 0, -1),
			new Vector3(230, 0, -1),
			Vector3.zero,
		},
		// 3
		{
			new Vector3(-285, 0, -1),
			new Vector3(-95, 0, -1),
			new Vector3(95, 0, -1),
			new Vector3(285, 0, -1),
		},
	};
	
	/// <summary>
	/// A mannequin button is named prefix + wear name; ButtonReleased uses the prefix to pick the
	/// category and strips it to recover the wear name.
	/// </summary>
	protected static readonly string HEAD_NAME_TOP = "HEADPART_";
	protected static readonly string FACE_NAME_TOP = "FACE_";
	protected static readonly string BODY_NAME_TOP = "BODYPART_";

	/// <summary>
	/// While true, Opened skips UpdateReverb and OverLimitCheck; nothing in this class sets it.
	/// </summary>
	protected bool m_IsNyankoSpeeching;
	protected Action EmptyCallback;
	#endregion

	#region Save data while open page
	/// <summary>
	/// Outfit currently being tried, keyed by wear name; _OnTapMannequin keeps at most one entry
	/// per part group by evicting same-group entries before adding.
	/// </summary>
	protected Dictionary<string, WearAccessoryInfo> m_CachedWearingWear;
	/// <summary>
	/// Filled by LoadRegisteredWearAccessoryInfo and keyed by item id; a mannequin is created only
	/// for shelf items found in the matching dictionary.
	/// </summary>
	protected Dictionary<ItemList,WearAccessoryInfo> m_RegisteredRecommendParts;
	protected Dictionary<ItemList,WearAccessoryInfo> m_RegisteredHeadParts;
	protected Dictionary<ItemList,WearAccessoryInfo> m_RegisteredFaceParts;
	protected Dictionary<ItemList,WearAccessoryInfo> m_RegisteredBodyParts;
	/// <summary>
	/// Shelf dictionaries are keyed by shelf index within their category, mannequin dictionaries by
	/// wear name. The Generate methods skip keys already present, so objects made on an earlier
	/// opening are reused rather than duplicated.
	/// </summary>
	protected Dictionary<int, GameObject> m_RecommendShelfs;
	protected Dictionary<string, AccessoryMannequin> m_RecommendMannequins;
	protected Dictionary<int, GameObject> m_HeadShelfs;
	protected Dictionary<string, AccessoryMannequin> m_HeadMannequins;
	protected Dictionary<int, GameObject> m_FaceShelfs;
	protected Dictionary<string, AccessoryMannequin> m_FaceMannequins;
	protected Dictionary<int, GameObject> m_BodyShelfs;
	protected Dictionary<string, AccessoryMannequin> m_BodyMannequins;
	#endregion

	#region Result data return to game scene
	/// <summary>
	/// Set by SetCharacter; the name-change button and the SetAccessory*GameCharacter methods
	/// dereference these, so SetCharacter has to run first.
	/// </summary>
	protected Character m_GameCharacter;
	protected CharacterAccessoryManager m_GameCharacterAccessory;
	#endregion

	/// <summary>
	/// Creates every collection up front so none is null when StartOpen or a tap handler first
	/// touches it.
	/// </summary>
	protected AccessoryDialogBase()
	{
		this.m_CachedWearingWear = new Dictionary<string, WearAccessoryInfo>();
		this.m_RegisteredRecommendParts = new Dictionary<ItemList, WearAccessoryInfo>();
		this.m_RegisteredHeadParts = new Dictionary<ItemList, WearAccessoryInfo>();
		this.m_RegisteredFaceParts = new Dictionary<ItemList, WearAccessoryInfo>();
		this.m_RegisteredBodyParts = new Dictionary<ItemList, WearAccessoryInfo>();
		this.m_RecommendShelfs = new Dictionary<int, GameObject>();
		this.m_RecommendMannequins = new Dictionary<string, AccessoryMannequin>();
		this.m_HeadShelfs = new Dictionary<int, GameObject>();
		this.m_HeadMannequins = new Dictionary<string, AccessoryMannequin>();
		this.m_FaceShelfs = new Dictionary<int, GameObject>();
		this.m_FaceMannequins = new Dictionary<string, AccessoryMannequin>();
		this.m_BodyShelfs = new Dictionary<int, GameObject>();
		this.m_BodyMannequins = new Dictionary<string, AccessoryMannequin>();

		EmptyCallback = () => { };
	}

	#region Panel Animation Overrides
	/// <summary>
	/// Order matters: shelves must exist before their badge and mannequins, and a category's shelf
	/// y position depends on the shelf counts of the categories generated before it.
	/// </summary>
	protected override void StartOpen()
	{
		Initialize();

		// Check before load registered setting.
		if (!AccessoryNetworkHelper.IsJsonSameAsBefore() || AccessoryNetworkHelper.m_HasUpdateBuyableAccessoryList)
		{
			ReloadAssortment();
		}
		AccessoryNetworkHelper.m_HasUpdateBuyableAccessoryList = false;

		// Load registered setting.
		LoadRegisteredWearAccessoryInfo();
		GenerateRecommendShelfs();
		RepositRecommendBadge();
		GenerateRecommendMannequin();
		GenerateHeadShelfs();
		RepositHeadBadge();
		GenerateHeadMannequin();
		GenerateBodyShelfs();
		RepositBodyBadge();
		GenerateBodyMannequin();

		///// Set Prepared Mode of Character
		// Nyanko
		this.m_UICharacter.Restart();
		this.m_UICharacter.SetLeft();
		this.m_UICharacterAccessory.UnSetAccessoryAll();

		// Scroll
		SetLimit(CalculateScrollLimit());
		
		// Sound
		EL_Singleton<SoundManager>.GetInstance().FadeoutBGM(0.5f, () => { EL_Singleton<SoundManager>.GetInstance().StopAllSE(); EL_Singleton<SoundManager>.GetInstance().FadeinBGM(1.0f, BGMClips.BGM_AccessoryShop_DL); });
		
		
		foreach(Transform child in this.m_ParticleTarget.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
	}

	protected override void Open()
	{
	}

	protected override void FinishOpen()
	{
	}

	/// <summary>
	/// CheckTouch runs on every call; the reverb update and over-limit check run only while the
	/// character is not speaking.
	/// </summary>
	protected override void Opened()
	{
		CheckTouch();
		
		if (!m_IsNyankoSpeeching)
		{
			UpdateReverb();
			OverLimitCheck();
		}
	}

	protected override void StartClose()
	{
		// Sound
		EL_Singleton<SoundManager>.GetInstance().FadeoutBGM(1.0f, () => { EL_Singleton<SoundManager>.GetInstance().FadeinBGM(1.0f, BGMClips.BGM_Game_DL); });
		
		foreach(Transform child in this.m_ParticleTarget.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
	}

	protected override void Close()
	{
	}

	/// <summary>
	/// Hides the dialog object and resets the preview character's push counter for the next
	/// opening.
	/// </summary>
	protected override void FinishClose()
	{
		this.gameObject.SetActive(false);
		this.m_UICharacterButtonReaction.m_PushCount = 0;
	}
	#endregion

	/// <summary>
	/// Dispatches on the button's name. IndexOf(...) == 0 means the name starts with the prefix,
	/// and Replace then strips it; "HEADPART_Hat" becomes "Hat". Replace removes every occurrence
	/// of the prefix, not only the leading one.
	/// </summary>
	public override void ButtonReleased(ButtonManager iButton)
	{
		// Clearing the cache discards the outfit tried in this session.
		if (iButton.name == "CloseButton")
		{
			// Clear tempolary saving accessory
			m_CachedWearingWear.Clear();
			UIController.CloseDialog (this.name, null);
		}
		else if (iButton.name.IndexOf(HEAD_NAME_TOP) == 0)
		{
			OnTapHeadPartMannequin(iButton.name.Replace(HEAD_NAME_TOP, String.Empty));
		}
		else if (iButton.name.IndexOf(FACE_NAME_TOP) == 0)
		{
			OnTapFacePartMannequin(iButton.name.Replace(FACE_NAME_TOP, String.Empty));
		}
		else if (iButton.name.IndexOf(BODY_NAME_TOP) == 0)
		{
			OnTapBodyPartMannequin(iButton.name.Replace(BODY_NAME_TOP, String.Empty));
		}
		else if (iButton.name == "UndressButton")
		{
			EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.CommonTap, -1);
			m_CachedWearingWear.Clear();
			m_UICharacterAccessory.UnSetAccessoryAll();
		}
		else if (iButton.name == "CopyButton")
		{
			EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.CommonTap, -1);
			UIController.sInstance.OpenDialogAccessoryCopy(this);
			TouchController.m_TouchableFlag = true;
			this.gameObject.SetActive(false);
		}
		// Has Name
		else if (iButton.name == "ChangeNameButton")
		{
			// The callback only updates the dialog's name label with the name passed back.
			UIController.sInstance.OpenDialogUpdateNyankoName(this.m_GameCharacter, this.m_GameCharacterAccessory, (name) =>
			                                                  {
				m_CharacterName.text = name;
			});
		}
	}

	public override bool IsMoneyEnable()
	{
		return true;
	}

	public override bool IsBackgroundEnable()
	{
		return false;
	}	

	// MARK: - API
	public void SetCharacter(Character character)
	{
		m_GameCharacter = character;
		m_GameCharacterAccessory = character.GetComponent<CharacterAccessoryManager>();
	}

	/// <summary>
	/// Returns the preview character's accessory list rather than the game character's.
	/// </summary>
	public System.Collections.Generic.List<Accessory> GetAccessoriesList()
	{
		return this.m_UICharacterAccessory.GetAccessoryPrefabList();
	}
	
	/// <summary>
	/// Counterpart of the CopyButton branch: closes the copy UI, clears the touch flag and shows
	/// this dialog again.
	/// </summary>
	public void OnFinishCopy()
	{
		UIController.sInstance.CloseAccessoryCopyUI();
		TouchController.m_TouchableFlag = false;
		this.gameObject.SetActive(true);
	}

	// MARK: - Util methods
	public void PrintLogCached()
	{
	}

	/// <summary>
	/// Sums the shelves of all four categories. Zero or one shelf gives 50; otherwise (n - 2) * 350
	/// + 50, so 4 shelves give 750. The 350 step matches the magnitude of the shelf y spacing.
	/// </summary>
	protected float CalculateScrollLimit()
	{
		int shelfCount = 0;
		shelfCount += m_RecommendShelfs.Count;
		shelfCount += m_HeadShelfs.Count;
		shelfCount += m_FaceShelfs.Count;
		shelfCount += m_BodyShelfs.Count;

		float retval = 0f;
		if (shelfCount == 0 || shelfCount == 1) // 0 or 1
		{
			retval = 50f;
		}
		else // more
		{
			retval = ((shelfCount - 2) * 350) + 50;
		}
		return retval;
	}
	
	/// <summary>
	/// Called at the start of StartOpen; only the try-on cache is reset here.
	/// </summary>
	protected void Initialize()
	{
		// 念の為保存しているデータを破棄しておく.
		m_CachedWearingWear.Clear();
	}
		
	// MARK: - Base method for DRY
	protected abstract void ReloadAssortment();
	/// <summary>
	/// Base versions build no recommend shelves or mannequins and hide the recommend badge.
	/// </summary>
	protected virtual void GenerateRecommendShelfs() { }
	protected virtual void RepositRecommendBadge()
	{
		m_Badges.Recommend.SetActive(false);
	}			
	protected virtual void GenerateRecommendMannequin() { }

	protected abstract void LoadRegisteredWearAccessoryInfo();
		
	/// <summary>
	/// Default calls ToHide on the mannequin; subclasses override this to show prices. It also runs
	/// for mannequins reused from an earlier opening.
	/// </summary>
	protected virtual void SetWearMannequinPrice(string name, AccessoryMannequin mannequin)
	{
		mannequin.ToHide();
	}

	/// <summary>
	/// Builds one shelf per filtered head shelf, and at least one even when none pass the filter,
	/// so m_HeadShelfs[0] exists for RepositHeadBadge. Each shelf's overall index is offset by the
	/// recommend shelf count; with 2 recommend shelves, head shelf 0 lands at y = -700.
	/// </summary>
	protected void GenerateHeadShelfs()
	{
		var items = GetEnableHeadShelfItems(AccessoryNetworkHelper.GetHeadSpace());

		int limit = Mathf.Max(1, items.Count);
		for (int i = 0; i < limit; i++)
		{
			if (this.m_HeadShelfs.ContainsKey(i))
			{
				Debug.Log ("An element with the same key already exists. " + i);
				continue;
			}
			
			GameObject obj = GameObject.Instantiate(m_Prefabs.HeadShelf) as GameObject;
			Transform trans = obj.transform;
			trans.name = trans.name.Replace("(Clone)", String.Empty) + i;
			
			trans.parent = this.m_ScrollObj.transform;
			
			trans.localPosition = new Vector3(SHELF_POSITION_COEFFICIENT.x,
			                                 SHELF_POSITION_COEFFICIENT.y * (i + m_RecommendShelfs.Count),
			                                 SHELF_POSITION_COEFFICIENT.z);
			trans.localScale = Vector3.one;
			
			this.m_HeadShelfs.Add(i, obj);
		}
	}

	/// <summary>
	/// Relies on shelf 0 existing, which GenerateHeadShelfs ensures with its minimum of one.
	/// </summary>
	protected void RepositHeadBadge()
	{
		Transform trans = m_Badges.Head.transform;
		trans.parent = m_HeadShelfs[0].transform;
		trans.localPosition = BADGE_POSITION_OFFSET;
		trans.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Uses the same filter as GenerateHeadShelfs, so shelf model i lines up with m_HeadShelfs[i].
	/// Position comes from j and the shelf's full item count, so an item skipped for not being
	/// registered leaves its slot empty.
	/// </summary>
	protected void GenerateHeadMannequin()
	{
		var items = GetEnableHeadShelfItems(AccessoryNetworkHelper.GetHeadSpace());
		for (int i = 0; i < items.Count; i++)
		{						
			AccessoryHeadShelfModel obsm = items[i];
			for (int j = 0; j < obsm.items.Count; j++)
			{
				WearAccessoryInfo wai;
				// The closet registers no parts: its shelves stay empty.
				if (!m_RegisteredHeadParts.TryGetValue((ItemList)obsm.items[j], out wai)) continue;

				if (m_HeadMannequins.ContainsKey(wai.name))
				{						
					// Already built on an earlier opening; only its price display is refreshed.
					SetWearMannequinPrice(wai.name, m_HeadMannequins[wai.name]);
					continue;
				}
				
				GameObject obj = GameObject.Instantiate(m_Prefabs.AccessoryMannequin) as GameObject;
				Transform trans = obj.transform;
				
				// The button gets the same prefixed name, so ButtonReleased sees "HEADPART_" +
				// wear name and routes the tap to the head handler.
				trans.name = HEAD_NAME_TOP + wai.name; // Named as head part's name.
				trans.parent = this.m_HeadShelfs[i].transform;
				trans.localScale = Vector3.one;
				trans.localPosition = GetDisplayPosition(j, obsm.items.Count);
				
				AccessoryMannequin mannequin = obj.GetComponent<AccessoryMannequin>();
				mannequin.NormalCharacterButton.gameObject.SetActive(true);
				mannequin.NormalCharacterButton.gameObject.name = trans.name;			
				// Dresses the mannequin in every accessory of the wear, syncing its animation
				// after each one.
				wai.AccessoryList.ForEach( obj2 =>
				                          {
					mannequin.NormalCharacterAccessoryManager.SetAccessory(obj2, false);
					mannequin.SyncAccessoryAnime();
				});
				mannequin.NormalCharacter.SetLeft();
				// Points the button's callbacks at this dialog's object.
				mannequin.NormalCharacterButton.CallBackClass = this.gameObject;
				mannequin.NormalCharacterButton.SetDefaultScale(new Vector3(100f, 100f, 1f));
				mannequin.NormalCharacterAnimeManager.SyncAccessoryAnime(true);				
				
				SetWearMannequinPrice(wai.name, mannequin);
				SetWearMannequinSpecialPose(wai, mannequin);
				
				this.m_HeadMannequins.Add(wai.name, mannequin);
			}
		}
	}

    /// <summary>
    /// Rebuilds each shelf, keeping only items that have wear info and item params. Of those,
    /// buyable items are always kept and non-buyable items only when the player owns at least one;
    /// other shop types are dropped. Shelves left empty are dropped entirely, so later shelves move
    /// up one index. Shelves [A, B] and [C], with C non-buyable and unowned, give a single shelf
    /// [A, B].
    /// </summary>
    private List<AccessoryHeadShelfModel> GetEnableHeadShelfItems(List<AccessoryHeadShelfModel> baseSpace)
    {
	    var retval = new List<AccessoryHeadShelfModel>();
	    foreach (var arsm in baseSpace)
	    {
		    var aam = new AccessoryHeadShelfModel();
		    aam.items = new List<int>();
		    foreach (var wearID in arsm.items)
		    {
			    var item = (ItemList)wearID;
			    if (EL_Singleton<AccessoryManager>.GetInstance().GetWearAccessoryInfo(item) == null)
			    {
				    continue;
			    }
			    var itemParam = GameController.GetItemParam(item);
			    if (itemParam == null)
			    {
				    continue;
			    }
			    else if (itemParam.ShopType == ShopType.ACCESSORIES_BUYABLE)
			    {
				    aam.items.Add(wearID);
			    }
			    else if (itemParam.ShopType == ShopType.ACCESSORIES_NONBUYABLE)
			    {
				    if (0 < PlayerController.GetItemCount(item))
				    {
						aam.items.Add(wearID);
				    }
			    }
		    }
		    if (0 < aam.items.Count)
		    {
			    retval.Add(aam);
		    }
	    }
	    return retval;
    }
    
	/// <summary>
	/// Same as GenerateHeadShelfs, but the overall index is offset by the recommend, head and face
	/// shelf counts, so body shelves sit below all of them.
	/// </summary>
	protected void GenerateBodyShelfs()
	{
		var items = GetEnableBodyShelfItems(AccessoryNetworkHelper.GetBodySpace());		
		int limit = Mathf.Max(1, items.Count);
		for (int i = 0; i < limit; i++)
		{
			if (this.m_BodyShelfs.ContainsKey(i))
			{
				Debug.Log ("An element with the same key already exists. " + i);
				continue;
			}
			
			GameObject obj = GameObject.Instantiate(m_Prefabs.BodyShelf) as GameObject;
			Transform trans = obj.transform;
			
			trans.name = trans.name.Replace("(Clone)", String.Empty) + i;
			trans.parent = this.m_ScrollObj.transform;
			
			trans.localPosition = new Vector3(SHELF_POSITION_COEFFICIENT.x,
			                                 SHELF_POSITION_COEFFICIENT.y * (i + m_RecommendShelfs.Count + m_HeadShelfs.Count + m_FaceShelfs.Count),
			                                 SHELF_POSITION_COEFFICIENT.z);
			trans.localScale = Vector3.one;
			
			this.m_BodyShelfs.Add(i, obj);
		}
	}

	/// <summary>
	/// Relies on shelf 0 existing, which GenerateBodyShelfs ensures with its minimum of one.
	/// </summary>
	protected void RepositBodyBadge()
	{
		Transform trans = m_Badges.Body.transform;
		trans.parent = m_BodyShelfs[0].transform;
		trans.localPosition = BADGE_POSITION_OFFSET;
		trans.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Body counterpart of GenerateHeadMannequin, using the same filter so shelf model i matches
	/// m_BodyShelfs[i].
	/// </summary>
	protected void GenerateBodyMannequin()
	{
		var items = GetEnableBodyShelfItems(AccessoryNetworkHelper.GetBodySpace());
		for (int i = 0; i < items.Count; i++)
		{						
			AccessoryBodyShelfModel obsm = items[i];
			for (int j = 0; j < obsm.items.Count; j++)
			{
				WearAccessoryInfo wai;
				// The closet registers no parts: its shelves stay empty.
				if (!m_RegisteredBodyParts.TryGetValue((ItemList)obsm.items[j], out wai)) continue;

				if (m_BodyMannequins.ContainsKey(wai.name))
				{						
					SetWearMannequinPrice(wai.name, m_BodyMannequins[wai.name]);
					continue;
				}
				
				GameObject obj = GameObject.Instantiate(m_Prefabs.AccessoryMannequin) as GameObject;
				Transform trans = obj.transform;
				
				// The "BODYPART_" prefix routes taps to OnTapBodyPartMannequin.
				trans.name = BODY_NAME_TOP + wai.name; // Named as body part's name.
				trans.parent = this.m_BodyShelfs[i].transform;
				trans.localScale = Vector3.one;
				trans.localPosition = GetDisplayPosition(j, obsm.items.Count);
				
				AccessoryMannequin mannequin = obj.GetComponent<AccessoryMannequin>();
				mannequin.NormalCharacterButton.gameObject.SetActive(true);
				mannequin.NormalCharacterButton.gameObject.name = trans.name;			
				wai.AccessoryList.ForEach( obj2 =>
				                          {
					mannequin.NormalCharacterAccessoryManager.SetAccessory(obj2, false);
					mannequin.SyncAccessoryAnime();
				});
				mannequin.NormalCharacter.SetLeft();
				mannequin.NormalCharacterButton.CallBackClass = this.gameObject;
				mannequin.NormalCharacterButton.SetDefaultScale(new Vector3(100f, 100f, 1f));
				mannequin.NormalCharacterAnimeManager.SyncAccessoryAnime(true);				
				
				SetWearMannequinPrice(wai.name, mannequin);
				SetWearMannequinSpecialPose(wai, mannequin);
				
				this.m_BodyMannequins.Add(wai.name, mannequin);
			}
		}
	}
	
	/// <summary>
	/// Body counterpart of GetEnableHeadShelfItems, with the same keep and drop rules.
	/// </summary>
	private List<AccessoryBodyShelfModel> GetEnableBodyShelfItems(List<AccessoryBodyShelfModel> baseSpace)
	{
		var retval = new List<AccessoryBodyShelfModel>();
		foreach (var arsm in baseSpace)
		{
		    var aam = new AccessoryBodyShelfModel();
		    aam.items = new List<int>();
		    foreach (var wearID in arsm.items)
		    {
			    var item = (ItemList)wearID;
			    if (EL_Singleton<AccessoryManager>.GetInstance().GetWearAccessoryInfo(item) == null)
			    {
				    continue;
			    }
			    var itemParam = GameController.GetItemParam(item);
			    if (itemParam == null)
			    {
				    continue;
			    }
			    else if (itemParam.ShopType == ShopType.ACCESSORIES_BUYABLE)
			    {
				    aam.items.Add(wearID);
			    }
			    else if (itemParam.ShopType == ShopType.ACCESSORIES_NONBUYABLE)
			    {
				    if (0 < PlayerController.GetItemCount(item))
				    {
						aam.items.Add(wearID);
				    }
			    }
		    }
		    if (0 < aam.items.Count)
		    {
			    retval.Add(aam);
			}
		}
		
		return retval;
	}

	// MARK: - On Tap mannequine Methods
	protected void OnTapHeadPartMannequin(string wearName)
	{
		OnTapMannequin(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DHead[wearName]);
	}
	
	/// <summary>
	/// Tries the eye table first, then mouth; a name in neither is ignored.
	/// </summary>
	protected void OnTapFacePartMannequin(string wearName)
	{
		if (EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DEye.ContainsKey(wearName))
		{
			OnTapMannequin(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DEye[wearName]);
		}
		else if (EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DMouth.ContainsKey(wearName))
		{
			OnTapMannequin(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DMouth[wearName]);
		}
	}
	
	/// <summary>
	/// Tries upper body first, then lower; a name in neither is ignored.
	/// </summary>
	protected void OnTapBodyPartMannequin(string wearName)
	{
		if (EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DBodyUp.ContainsKey(wearName))
		{
			OnTapMannequin(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DBodyUp[wearName]);
		}
		else if (EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DBodyDown.ContainsKey(wearName))
		{
			OnTapMannequin(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.DBodyDown[wearName]);
		}
	}
	
	/// <summary>
	/// Runs as a coroutine so the 0.5s effect delay does not block the caller.
	/// </summary>
	protected void OnTapMannequin(WearAccessoryInfo wearInfo)
	{
		StartCoroutine(_OnTapMannequin(wearInfo));
	}
	
	/// <summary>
	/// Toggles one wear. If it is already cached, it is removed; otherwise the cached wear of its
	/// part groups is evicted and it is added. The cache changes at once, but the preview character
	/// only changes after the 0.5s wait, so several quick taps each run their own coroutine.
	/// </summary>
	private System.Collections.IEnumerator _OnTapMannequin(WearAccessoryInfo wearInfo)
	{
		bool hasSet = this.m_CachedWearingWear.ContainsKey(wearInfo.name);
		// Taken before the cache changes so it still lists the wear being replaced; after the wait
		// it is used to take their gear off the preview.
		var sameWearInfos = GetSamePart(wearInfo);
		
		if (hasSet)
		{
			this.m_CachedWearingWear.Remove(wearInfo.name);
		}
		else
		{
			foreach (var sameWearInfo in sameWearInfos)
			{
				this.m_CachedWearingWear.Remove(sameWearInfo.name);
			}
			this.m_CachedWearingWear.Add(wearInfo.name, wearInfo);
		}
		
		SmokeParticleUI();
		
		// Stopping first makes a repeated tap restart the clip from the beginning.
		if (this.m_FittingRoomAnime.IsPlaying("FittingRoom"))
			this.m_FittingRoomAnime.Stop();
		this.m_FittingRoomAnime.Play("FittingRoom");
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.Screenshot, -1);
		
		yield return new WaitForSeconds(0.5f);
		
		this.PrintLogCached();
		ColorfulStarParticleUI();
		EL_Singleton<SoundManager>.GetInstance().Play(SoundManager.SE.MeowConnectStart, -1);

		
		if (hasSet) 
		{
			wearInfo.AccessoryList.ForEach(gear =>
			                              {
				this.m_UICharacterAccessory.UnsetAccessory(gear.name);				
			});
		}
		else
		{
			foreach (var w in sameWearInfos)
			{
				w.AccessoryList.ForEach(gear =>
				                        {
					this.m_UICharacterAccessory.UnsetAccessory(gear.name);				
				});				
			}
			wearInfo.AccessoryList.ForEach(gear =>
			                                  {
				this.m_UICharacterAccessory.SetAccessory(gear.name, false);
			});
		}
		// Resync the preview animation after its accessories changed.
		this.m_UICharacterAnime.SyncAccessoryAnime(true);
		
		// The label depends on whether any cached wear is unowned, not only the tapped one.
		UpdateBuyButton(GetNotHavingWearAccessoryInfo(this.m_CachedWearingWear.Values.ToList()));

		Tutorial_BuyAccessoryShop.OnTapAccessoryMannequin(wearInfo);
		
		yield return null;
	}

	/// <summary>
	/// An empty list means everything tried on is owned, so the button offers changing clothes
	/// instead of buying.
	/// </summary>
	protected void UpdateBuyButton(List<WearAccessoryInfo> buyTargets)
	{
		if (buyTargets.Count == 0)
		{
			this.m_OKButtonText.SetTextByKeyString("WEAR_UI_CHANGE");			
		}
		else
		{
			this.m_OKButtonText.SetTextByKeyString("SHOP_BUY");
		}
	}
	
	/// <summary>
	/// Keeps wear whose item count is above zero.
	/// </summary>
	protected List<WearAccessoryInfo> GetHavingWearAccessoryInfo(List<WearAccessoryInfo> targets)
	{
		var retval = new List<WearAccessoryInfo>();
		foreach (var wai in targets)
		{
			if (0 < PlayerController.GetItemCount(wai.ToItemList()))
			{
				retval.Add(wai);
			}
		}
		return retval;
	}

	/// <summary>
	/// Keeps wear whose item count is exactly zero.
	/// </summary>
	protected List<WearAccessoryInfo> GetNotHavingWearAccessoryInfo(List<WearAccessoryInfo> targets)
	{
		var retval = new List<WearAccessoryInfo>();
		foreach (var wai in targets)
		{
			if (PlayerController.GetItemCount(wai.ToItemList()) == 0)
			{
				retval.Add(wai);
			}
		}
		return retval;
	}
	

	/// <summary>
	/// For each group the wear belongs to (head, eye, mouth, upper body, lower body), collects the
	/// cached wear in that group. A cached entry that shares several groups is listed more than
	/// once, and the tapped wear itself is included if cached. Removing an entry twice is harmless,
	/// since Dictionary.Remove just returns false.
	/// </summary>
	protected List<WearAccessoryInfo> GetSamePart(WearAccessoryInfo wearInfo)
	{
		var retval = new List<WearAccessoryInfo>();
		if (AccessoryPartUtil.IsHeadContain(wearInfo.Part))
		{
			foreach (var tgt in this.m_CachedWearingWear.Values)
			{
				if (AccessoryPartUtil.IsHeadContain(tgt.Part))
				{
					retval.Add(tgt);
				}
			}
		}
		if (AccessoryPartUtil.IsEyeContain(wearInfo.Part))
		{
			foreach (var tgt in this.m_CachedWearingWear.Values)
			{
				if (AccessoryPartUtil.IsEyeContain(tgt.Part))
				{
					retval.Add(tgt);
				}
			}
		}
		if (AccessoryPartUtil.IsMouthContain(wearInfo.Part))
		{
			foreach (var tgt in this.m_CachedWearingWear.Values)
			{
				if (AccessoryPartUtil.IsMouthContain(tgt.Part))
				{
					retval.Add(tgt);
				}
			}
		}
		if (AccessoryPartUtil.IsBodyUpContain(wearInfo.Part))
		{
			foreach (var tgt in this.m_CachedWearingWear.Values)
			{
				if (AccessoryPartUtil.IsBodyUpContain(tgt.Part))
				{
					retval.Add(tgt);
				}
			}
		}
		if (AccessoryPartUtil.IsBodyDownContain(wearInfo.Part))
		{
			foreach (var tgt in this.m_CachedWearingWear.Values)
			{
				if (AccessoryPartUtil.IsBodyDownContain(tgt.Part))
				{
					retval.Add(tgt);
				}
			}
		}
		return retval;
	}

	/// <summary>
	/// Strips the game character first, so the result is exactly the given list, applied with the
	/// flag set to true.
	/// </summary>
	protected void SetAccessoryToGameCharacter(List<WearAccessoryInfo> accessories)
	{
		m_GameCharacterAccessory.UnSetAccessoryAll();
		foreach (var acc in accessories)
		{
			m_GameCharacterAccessory.SetAccessories(acc.AccessoryList, true);
		}
	}

	/// <summary>
	/// Copies the game character's current accessories onto the preview, replacing whatever the
	/// preview wore.
	/// </summary>
	protected void SetAccessoryFromGameCharacter()
	{
		m_UICharacterAccessory.UnSetAccessoryAll();
		m_UICharacterAccessory.SetAccessories(m_GameCharacterAccessory.GetAccessoryList(), false);
	}
	
	/// <summary>
	/// Unlike the list overload, this adds the wear's gear on top of what the game character
	/// already wears; null does nothing.
	/// </summary>
	protected void SetAccessoryToGameCharacter(WearAccessoryInfo list)
	{
		if (list == null)
			return;
		
        foreach (var gear in AccessoryUtil.ToGearNames(list))
        {
            m_GameCharacterAccessory.SetAccessory(gear, true);
        }
	}
	
	/// <summary>
	/// Shows the special pose only for wear whose SpecialMotion is not None.
	/// </summary>
	protected void SetWearMannequinSpecialPose(WearAccessoryInfo wearAccessoryInfo, AccessoryMannequin mannequin)
	{
		if (wearAccessoryInfo.SpecialMotion == CharaAnime.None)
		{
			mannequin.DisableSpecialPose();
		}
		else 
		{
			mannequin.EnableSpecialPose();
		}
	}

	/// <summary>
	/// Full rows use the four-slot layout and the last partial row uses the layout for its own
	/// size. For maxCount 6, oddCount is 2: j 0 to 3 take row 3, j 4 takes row 1 slot 0 (x -120)
	/// and j 5 takes row 1 slot 1 (x 120). For maxCount 4, oddCount is 0 and every j uses row 3.
	/// </summary>
	protected Vector3 GetDisplayPosition(int nowCount, int maxCount)
	{
		int oddCount = maxCount % MAX_NUMBER_OF_COLUMN;
		
		if (nowCount < maxCount - oddCount)
		{
			// Safe.
			return DISPLAY_POSITIONS[MAX_NUMBER_OF_COLUMN - 1, nowCount % MAX_NUMBER_OF_COLUMN];
		}
		else 
		{
			// Odd.
			return DISPLAY_POSITIONS[(maxCount % MAX_NUMBER_OF_COLUMN) - 1, nowCount % MAX_NUMBER_OF_COLUMN];
		}
	}

	/// <summary>
	/// Ceiling division of the combined count by the column count: 9 items give 3 rows, 8 give 2,
	/// and 0 give 0.
	/// </summary>
	protected int CalculateLineCount(params List<WearAccessoryInfo>[] items)
	{
		List<WearAccessoryInfo> count = new List<WearAccessoryInfo>();
		for (int i = 0; i < items.Length; i++)
		{
			count.AddRange(items[i]);
		}

		// Calculate number of shelf.
		int numberOfShelf = count.Count / MAX_NUMBER_OF_COLUMN;
		if (count.Count % MAX_NUMBER_OF_COLUMN != 0)
		{
			numberOfShelf += 1;
		}
		return numberOfShelf;
	}
	
	/// <summary>
	/// Keys are wear names compared with the enum's ToString, so a match needs the two spellings to
	/// be equal. Head is checked first, then face, then body; null if none match.
	/// </summary>
	public GameObject GetMannequinForTutorial(ItemList targetItem)
	{
		if (this.m_HeadMannequins.ContainsKey(targetItem.ToString()))
		{
			return this.m_HeadMannequins[targetItem.ToString()].gameObject;
		}
		else if (this.m_FaceMannequins.ContainsKey(targetItem.ToString()))
		{
			return this.m_FaceMannequins[targetItem.ToString()].gameObject;
		}
		else if (this.m_BodyMannequins.ContainsKey(targetItem.ToString()))
		{
			return this.m_BodyMannequins[targetItem.ToString()].gameObject;
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Vertical offset added to the mannequin's camera-relative y before the border checks.
	/// </summary>
	private const float TUTORIAL_ARROW_HEIGHT = 57.5f;
	/// <summary>
	/// Dereferences the mannequin lookup directly, so the target must have a mannequin. The borders
	/// come from orthographicSize; a size of 400 gives top 180 and bottom -500. Below the bottom
	/// border the arrow is pinned near the bottom, above the top border near the top, and otherwise
	/// it sits 225 above the mannequin. Results are relative to the scroll object.
	/// </summary>
	public Vector3 GetTutorialArrowOffset(ItemList _target)
	{
		Transform _targetMannequin = GetMannequinForTutorial(_target).transform;
		
		Camera _camera = UICamera.Get();

		float border_top = _camera.orthographicSize - 220;
		float border_bottom = -100 - _camera.orthographicSize;
		
		Vector3 _camera_pos = _targetMannequin.position - _camera.transform.position;
		Vector3 _result = _targetMannequin.position - this.m_ScrollObj.transform.position;

		if (_camera_pos.y + TUTORIAL_ARROW_HEIGHT < border_bottom)
		{
			return new Vector3(_result.x, border_bottom + 150 + (_camera.transform.position - this.m_ScrollObj.transform.position).y, -5);
		}
		else if (_camera_pos.y + TUTORIAL_ARROW_HEIGHT > border_top)
		{
			return new Vector3(_result.x, border_top + 160 + (_camera.transform.position - this.m_ScrollObj.transform.position).y, -5);
		}
		else
		{
			return _result + new Vector3(0, 225, -0.5f);
		}
	}
	
	/// <summary>
	/// Mirrors the branches of GetTutorialArrowOffset: the arrow is flipped 180 degrees only when
	/// pinned at the top border.
	/// </summary>
	public Quaternion GetTutorialArrowQuaternion(ItemList _target)
	{
		Transform _targetMannequin = GetMannequinForTutorial(_target).transform;
		
		Camera _camera = UICamera.Get();

		float border_top = _camera.orthographicSize - 220;
		float border_bottom = -100 - _camera.orthographicSize;
		
		Vector3 _camera_pos = _targetMannequin.position - _camera.transform.position;
		Vector3 _result = _targetMannequin.position - this.m_ScrollObj.transform.position;

		if (_camera_pos.y + TUTORIAL_ARROW_HEIGHT < border_bottom)
		{
			return Quaternion.identity;
		}
		else if (_camera_pos.y + TUTORIAL_ARROW_HEIGHT > border_top)
		{
			return Quaternion.Euler(0, 0, 180);
		}
		else
		{
			return Quaternion.identity;
		}
	}
	
	/// <summary>
	/// Spawns under m_ParticleTarget; nothing here destroys it, and StartOpen and StartClose clear
	/// it.
	/// </summary>
	void SmokeParticleUI()
	{
		GameObject _prefab = GameObject.Instantiate(m_SmokeParticleUIPrefab) as GameObject;
		Transform _trans = _prefab.transform;
		_trans.parent = m_ParticleTarget;
		_trans.localScale = Vector3.one;
		_trans.localPosition = m_SmokeParticleUIPos;
	}
	
	/// <summary>
	/// Same pattern as SmokeParticleUI at the star position; _OnTapMannequin shows it after the
	/// 0.5s wait.
	/// </summary>
	void ColorfulStarParticleUI()
	{
		GameObject _prefab = GameObject.Instantiate(m_ColorfulStarParticleUIPrefab) as GameObject;
		Transform _trans = _prefab.transform;
		_trans.parent = m_ParticleTarget;
		_trans.localScale = Vector3.one;
		_trans.localPosition = m_ColorfulStarParticleUIPos;
	}
	
	public GameObject GetOKButton()
	{
		return m_OKButton;
	}
}
