using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the island's cats and hands out work: picks free cats near a place and puts them in the
/// state of the job (build, facility, farming, care, explorer, fishery, decorations ...). A cat is
/// free while its state is not work; it is free again when the work state ends. Working cats of a
/// loaded island are made again by the jobs themselves (Resume...), the rest by CreateFreeCats.
/// Growing fields get a farming cat by themselves: one cat per crop, checked every half second.
/// </summary>
public class CatController : MonoBehaviour
{
	public static CatController sInstance;

	/// <summary>
	/// The view of an island cat (Resources "Prefabs/Cat" when not set).
	/// </summary>
	public GameObject m_CatPrefab;

	const string CAT_PREFAB_PATH = "Prefabs/Cat";

	/// <summary>
	/// Cell where a cat appears when there is no other place for it.
	/// </summary>
	const int DEFAULT_MAP_ID = 194;

	const float FARMING_CHECK_INTERVAL = 0.5f;

	/// <summary>
	/// Body parts of the cat view that take the cat's colour.
	/// </summary>
	static readonly string[] sColorParts =
	{
		"FoodHand", "LegMask", "HandMask", "HeadBack", "Head", "Body", "Tail",
		"LegBackRight", "LegBackLeft", "LegFrontRight", "LegFrontLeft",
		"HandBackRight", "HandBackLeft", "HandFrontRight", "HandFrontLeft",
		"DestroyHandRight", "DestroyHandLeft",
	};

	readonly List<Character> m_Cats = new List<Character>();
	// The loaded island's cats (names, worn accessories), given out as its cats are made again.
	static Queue<SaveDataModel.CatRecord> sSavedCats = new Queue<SaveDataModel.CatRecord>();
	int m_NextCharaId;
	float m_FarmingCheckTime;
	bool m_ResumeFarming;
	int m_ShownFreeCatCount = -1;

	void Awake()
	{
		sInstance = this;
	}

	void OnDestroy()
	{
		if (sInstance == this)
		{
			sInstance = null;
		}
	}

	void Update()
	{
		// The HUD's free-cat count follows cats starting or ending work and cats joining.
		if (UIController.sInstance != null && PlayerController.sInstance != null && PlayerController.GetFreeCatCount() != m_ShownFreeCatCount)
		{
			m_ShownFreeCatCount = PlayerController.GetFreeCatCount();
			UIController.SetCatCount();
		}
		m_FarmingCheckTime -= Time.deltaTime;
		if (m_FarmingCheckTime > 0f)
		{
			return;
		}
		m_FarmingCheckTime = FARMING_CHECK_INTERVAL;
		// Just after loading, the farming cats are back at their fields at once.
		bool resume = m_ResumeFarming;
		m_ResumeFarming = false;
		foreach (FieldManager field in FindObjectsOfType<FieldManager>())
		{
			if (field.m_State != FieldManager.FieldState.WithCrops || field.m_GrowItem == ItemList.NONE || IsAlreadyWorking(field.m_GrowItem))
			{
				continue;
			}
			Character[] cats = GetNearFreeCat(field.transform.position, 1);
			if (cats.Length == 0)
			{
				break;
			}
			cats[0].ChangeState(CharacterState.Farming, (int)field.m_GrowItem, resume);
		}
	}

	#region cats

	/// <summary>
	/// Creates count cats that walk freely (the player's cats not at work), on empty cells.
	/// </summary>
	public static void CreateFreeCats(int count)
	{
		if (sInstance == null)
		{
			return;
		}
		List<int> empty = MapController.m_EmptyMapId;
		for (int i = 0; i < count; i++)
		{
			Vector3 position = (empty != null && empty.Count > 0)
				? MapController.GetCharaWalkPositionByMapID(empty[Random.Range(0, empty.Count)])
				: DefaultPosition();
			Character cat = sInstance.CreateCat(position);
			if (cat != null)
			{
				cat.ChangeState(CharacterState.Walk);
			}
		}
		sInstance.m_ResumeFarming = true;
	}

	/// <summary>
	/// Renumbers the cats' ids from 0.
	/// </summary>
	public static void ReductionCharaId()
	{
		if (sInstance == null)
		{
			return;
		}
		sInstance.m_Cats.RemoveAll(c => !c);
		for (int i = 0; i < sInstance.m_Cats.Count; i++)
		{
			sInstance.m_Cats[i].name = "Cat" + i;
		}
		sInstance.m_NextCharaId = sInstance.m_Cats.Count;
	}

	/// <summary>
	/// A new cat joins the player (one more NYANKO) and walks on the island.
	/// </summary>
	public static Cat PurchaseNewCat()
	{
		if (sInstance == null)
		{
			return null;
		}
		Character cat = sInstance.CreateCat(DefaultPosition());
		if (cat == null)
		{
			return null;
		}
		PlayerController.AddItemCount(ItemList.NYANKO, 1);
		cat.ChangeState(CharacterState.Walk);
		return cat as Cat;
	}

	public static IEnumerable<Character> GetAllCat()
	{
		if (sInstance == null)
		{
			return new Character[0];
		}
		return sInstance.m_Cats.Where(c => c).ToArray();
	}

	/// <summary>
	/// The accessories of the cats (of the free ones only when freeOnly).
	/// </summary>
	public static IEnumerable<CharacterAccessoryManager> GetCharacterAccessory(bool freeOnly)
	{
		return GetAllCat()
			.Where(c => !freeOnly || IsFree(c))
			.Select(c => c.m_AccessoryManager)
			.Where(a => a != null)
			.ToArray();
	}

	/// <summary>
	/// Up to count free cats, those that pass filter (null: all), nearest to position first when
	/// sortByDistance.
	/// </summary>
	public static Character[] GetNearFreeCat(Vector3 position, int count, System.Func<Character, bool> filter = null, bool sortByDistance = true)
	{
		IEnumerable<Character> cats = GetAllCat().Where(c => IsFree(c) && (filter == null || filter(c)));
		return Take(cats, position, count, sortByDistance);
	}

	/// <summary>
	/// Up to count walking free cats, leaving out excludes, nearest to position first when
	/// sortByDistance.
	/// </summary>
	public static Character[] GetNearFreeWalkCat(Vector3 position, int count, Character[] excludes, bool sortByDistance = false)
	{
		IEnumerable<Character> cats = GetAllCat().Where(c => c.State == CharacterState.Walk && !c.IsNextStateWorking() && (excludes == null || !excludes.Contains(c)));
		return Take(cats, position, count, sortByDistance);
	}

	/// <summary>
	/// True when a cat already works on this item (farming the crop).
	/// </summary>
	public static bool IsAlreadyWorking(ItemList item)
	{
		return GetAllCat().Any(c => c.State == CharacterState.Farming && c.CurrentState.StateParam != null
			&& System.Convert.ToInt32(c.CurrentState.StateParam) == (int)item);
	}

	/// <summary>
	/// True when a cat already works at this object.
	/// </summary>
	public static bool IsAlreadyWorking(GameObject obj)
	{
		return GetAllCat().Any(c => c.CurrentState != null && c.CurrentState.StateType == CharacterStateType.Work && IsParamOf(c.CurrentState.StateParam, obj));
	}

	static bool IsParamOf(object param, GameObject obj)
	{
		if (param is GameObject)
		{
			return (GameObject)param == obj;
		}
		var component = param as Component;
		return component != null && component && component.gameObject == obj;
	}

	static bool IsFree(Character chara)
	{
		return (chara.CurrentState == null || chara.CurrentState.StateType != CharacterStateType.Work) && !chara.IsNextStateWorking();
	}

	static Character[] Take(IEnumerable<Character> cats, Vector3 position, int count, bool sortByDistance)
	{
		if (sortByDistance)
		{
			cats = cats.OrderBy(c => ((Vector2)(c.transform.position - position)).sqrMagnitude);
		}
		return cats.Take(Mathf.Max(count, 0)).ToArray();
	}

	internal static bool IsIslandCat(Character chara)
	{
		return sInstance != null && sInstance.m_Cats.Contains(chara);
	}

	/// <summary>
	/// The cat has gone from the island.
	/// </summary>
	internal static void Remove(Character chara)
	{
		if (sInstance != null)
		{
			sInstance.m_Cats.Remove(chara);
		}
	}

	static Vector3 DefaultPosition()
	{
		return MapController.m_MapGrid[DEFAULT_MAP_ID] != null ? MapController.GetCharaWalkPositionByMapID(DEFAULT_MAP_ID) : Vector3.zero;
	}

	/// <summary>
	/// A new cat of the island, coloured at random, standing at position (no state yet).
	/// </summary>
	Character CreateCat(Vector3 position)
	{
		GameObject prefab = m_CatPrefab != null ? m_CatPrefab : Resources.Load<GameObject>(CAT_PREFAB_PATH);
		if (prefab == null)
		{
			Debug.LogError("CatController: no cat view");
			return null;
		}
		var obj = (GameObject)Instantiate(prefab);
		obj.name = "Cat" + m_NextCharaId++;
		obj.transform.parent = GameController.sInstance != null && GameController.sInstance.m_Game != null ? GameController.sInstance.m_Game.transform : transform;
		obj.transform.localPosition = position;
		if (!obj.activeSelf)
		{
			obj.SetActive(true);
		}
		Color color = CatLooks.GetRandomCatColor();
		var body = obj.GetComponent<exSprite>();
		if (body != null)
		{
			body.color = color;
		}
		foreach (string part in sColorParts)
		{
			Transform t = obj.transform.FindChild(part);
			if (t != null && t.GetComponent<exSprite>() != null)
			{
				t.GetComponent<exSprite>().color = color;
			}
		}
		var cat = obj.GetComponent<Character>();
		m_Cats.Add(cat);
		if (sSavedCats.Count > 0)
		{
			SaveDataModel.CatRecord saved = sSavedCats.Dequeue();
			cat.m_NName = saved.name;
			foreach (int id in saved.wear ?? new List<int>())
			{
				cat.m_AccessoryManager.SetWearAccessory((id + AccessoryUtil.BEGIN_ITEM_ID).ToString());
			}
		}
		else
		{
			// A new cat: one of the names the rename dialog offers at random (its name plate shows it).
			RandomNyankoNameList names = (RandomNyankoNameList)Resources.Load("RandomNyankoNameList.param");
			cat.m_NName = GameString.GetString(names.Param[Random.Range(0, names.Param.Length)].StringKey);
		}
		return cat;
	}

	public static void SetSavedCats(List<SaveDataModel.CatRecord> cats)
	{
		sSavedCats = new Queue<SaveDataModel.CatRecord>(cats ?? new List<SaveDataModel.CatRecord>());
	}

	public static List<SaveDataModel.CatRecord> GetCatRecords()
	{
		return GetAllCat().Select(c => new SaveDataModel.CatRecord { name = c.m_NName, wear = c.m_AccessoryManager.GetWearAccessoryInfoIds().ToList() }).ToList();
	}

	/// <summary>
	/// A cat made to go on with a job of the loaded island.
	/// </summary>
	static Character CreateResumedCat(CharacterState state, object param)
	{
		if (sInstance == null)
		{
			return null;
		}
		Character cat = sInstance.CreateCat(DefaultPosition());
		if (cat != null)
		{
			cat.Resume(state, param);
		}
		return cat;
	}

	/// <summary>
	/// The nearest free cat goes to the job; null when there is none.
	/// </summary>
	static Character SendNearest(Vector3 position, CharacterState state, object param)
	{
		Character[] cats = GetNearFreeCat(position, 1);
		if (cats.Length == 0)
		{
			return null;
		}
		cats[0].ChangeState(state, param);
		return cats[0];
	}

	#endregion

	#region work

	public static void Build(GameObject obj)
	{
		if (!IsAlreadyWorking(obj))
		{
			SendNearest(obj.transform.position, CharacterState.Build, obj);
		}
	}

	public static void ResumeBuild(GameObject obj)
	{
		CreateResumedCat(CharacterState.Build, obj);
	}

	public static void Facility(GameObject obj)
	{
		if (!IsAlreadyWorking(obj))
		{
			SendNearest(obj.transform.position, CharacterState.Facility, obj);
		}
	}

	public static Character ResumeFacility(GameObject obj)
	{
		return CreateResumedCat(CharacterState.Facility, obj);
	}

	/// <summary>
	/// The cat goes into the accessory shop.
	/// </summary>
	public static void Amuse(GameObject obj, Character chara)
	{
		chara.ChangeState(CharacterState.AccessoryShop, obj);
	}

	public static void CareAnimal(GameObject obj)
	{
		if (!IsAlreadyWorking(obj))
		{
			SendNearest(obj.transform.position, CharacterState.CareAnimal, obj);
		}
	}

	public static void RockDestroy(GameObject obj)
	{
		SendNearest(obj.transform.position, CharacterState.TreeDestroy, obj);
	}

	public static void TreeDestroy(GameObject obj)
	{
		SendNearest(obj.transform.position, CharacterState.TreeDestroy, obj);
	}

	public static Character Explorer(ExplorerManager explorer)
	{
		return SendNearest(explorer.transform.position, CharacterState.Explorer, explorer);
	}

	public static Character ResumeExplorer(ExplorerManager explorer)
	{
		return CreateResumedCat(CharacterState.Explorer, explorer);
	}

	public static void BoatRepair(FisheryManager fishery)
	{
		SendNearest(fishery.transform.position, CharacterState.BoatRepair, fishery);
	}

	public static void ResumeBoatRepair(FisheryManager fishery)
	{
		CreateResumedCat(CharacterState.BoatRepair, fishery);
	}

	/// <summary>
	/// The cat goes to the pier to watch the boat leave.
	/// </summary>
	public static void WatchFishery(Character chara, CharacterState_WatchFishery.fl param)
	{
		chara.ChangeState(CharacterState.Fishery, param);
	}

	/// <summary>
	/// Sends walking cats to a decoration. call: the player tapped it (else it attracts them by
	/// itself); count 0 takes the decoration's own number.
	/// </summary>
	public static void GotoFreeCatToDecoparts(ObjectManager obj, bool call = true, int count = 0)
	{
		if (count <= 0)
		{
			var decoparts = obj.GetComponent<DecopartsManager>();
			count = decoparts == null ? 1 : (call ? decoparts.attractsWhenCall : decoparts.attracts);
		}
		foreach (Character cat in GetNearFreeWalkCat(obj.transform.position, count, null, true))
		{
			cat.ChangeState(CharacterState.GotoDecoparts, new CharacterState_GotoDecoparts.em(obj));
		}
	}

	#endregion

	#region debug

	/// <summary>
	/// The cats without work leave the island (and the player).
	/// </summary>
	public static void DebugRemoveNeetCat()
	{
		foreach (Character cat in GetAllCat().Where(IsFree).ToArray())
		{
			cat.Destroy();
			PlayerController.AddItemCount(ItemList.NYANKO, -1);
		}
	}

	/// <summary>
	/// Makes count free cats (-1: all) nearest to position jump there.
	/// </summary>
	public static void JumpFreeCat(int count, Vector3 position)
	{
		foreach (Character cat in GetNearFreeCat(position, count < 0 ? int.MaxValue : count))
		{
			cat.ChangeState(CharacterState.DebugJump, position);
		}
	}

	#endregion
}
