using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fishery boat: the cats that board it, its trip out and back, its broken look and the routes the
/// cats follow on it (CharacterState_Fishery, CharacterState_BoatRepair).
/// </summary>
public class FisheryBoat : MonoBehaviour
{
	/// <summary>
	/// How a cat moves to a point on the boat.
	/// </summary>
	public enum AnimState
	{
		WALK,
		JUMP,
	}

	/// <summary>
	/// What a cat does on the boat.
	/// </summary>
	public enum ActionType
	{
		WAIT,
		SIT,
		SLEEP,
		GLAD,
		SITSHAKE,
		DRUMNOTOOL,
		SITSIDESHAKE,
		SING,
	}

	/// <summary>
	/// A point of a cat's way on the boat, relative to the boat.
	/// </summary>
	[System.Serializable]
	public class PointData
	{
		public Vector3 Point;
		public AnimState anime;
		/// <summary>
		/// Two step points in a row are walked without turning.
		/// </summary>
		public bool isStep;

		public PointData(Vector3 point, AnimState anime, bool isStep)
		{
			this.Point = point;
			this.anime = anime;
			this.isStep = isStep;
		}
	}

	/// <summary>
	/// An action a cat plays on the boat, for a random time between min and max seconds.
	/// </summary>
	[System.Serializable]
	public class CharaAnimeData
	{
		public ActionType anime;
		public Vector3 offset;
		public bool isLookBack;
		public bool isLookLeft;
		public float minActionTime;
		public float maxActionTime;
	}

	/// <summary>
	/// Route of the cat with boarding place number: from the entry to the boat, the actions on it
	/// and the way back. Points are relative to the fishery (offset) or to the boat (boatOffset).
	/// </summary>
	[System.Serializable]
	public class CompleteRouteParam
	{
		public int number;
		public Vector3 offset;
		public Vector3 entryPoint;
		public List<Vector3> middlePoint;
		public Vector3 lastPoint;
		public Vector3 boatOffset;
		public Vector3 boatLandingPoint;
		public List<PointData> boatMiddlePoint;
		public List<PointData> boatReturnPoint;
		public Vector3 boatActionPoint;
		public List<CharaAnimeData> actionAnime;
		public List<CharaAnimeData> resultAnime;
		public float jumpMoveSpeed;
	}

	/// <summary>
	/// Route of the cat that repairs the boat. Points are relative to the boat (boatOffset).
	/// </summary>
	[System.Serializable]
	public class RepairRouteParam
	{
		public enum PointType
		{
			MOVABLE,
		}

		public Vector3 boatOffset;
		public Vector3 landingPoint;
		public List<RepairPointData> actionPoint;
		public float jumpMoveSpeed;
	}

	/// <summary>
	/// A point of the repair route; the cat walks between MOVABLE points.
	/// </summary>
	[System.Serializable]
	public class RepairPointData
	{
		public Vector3 Point;
		public RepairRouteParam.PointType type;
		public bool isStep;

		public RepairPointData(Vector3 point, RepairRouteParam.PointType type, bool isStep)
		{
			this.Point = point;
			this.type = type;
			this.isStep = isStep;
		}
	}

	public RepairRouteParam RepairRoute;
	/// <summary>
	/// The boarding and return routes of the cats, by their place in the queue.
	/// </summary>
	public List<CompleteRouteParam> m_CompleteRoutes = new List<CompleteRouteParam>();
	public int m_NeedCat;
	public Vector3 m_OriginPosition;
	/// <summary>
	/// Where the boat waits while it is out at sea.
	/// </summary>
	public Vector3 m_OutsidePosition;
	public float m_MoveSpeed = 1f;
	public GameObject m_Rope;
	public GameObject m_BrokenTexture;
	public GameObject m_Sandbag;
	public GameObject m_RichEffect;

	private int m_WaitCatCount;
	private int m_RidingCatCount;

	/// <summary>
	/// The nearest free cats board the boat (as many as the route needs, fewer when there are not).
	/// </summary>
	public List<Character> AddCatController(int needPeople)
	{
		return _SendCats(needPeople, false);
	}

	public List<Character> ResumeAddCatController(int needPeople)
	{
		return _SendCats(needPeople, true);
	}

	List<Character> _SendCats(int needPeople, bool resumed)
	{
		m_NeedCat = needPeople;
		List<Character> cats = new List<Character>();
		Character[] free = CatController.GetNearFreeCat(transform.position, needPeople);
		for (int i = 0; i < free.Length; i++)
		{
			CompleteRouteParam route = i < m_CompleteRoutes.Count ? m_CompleteRoutes[i] : new CompleteRouteParam
			{
				middlePoint = new List<Vector3>(),
				boatMiddlePoint = new List<PointData>(),
				boatReturnPoint = new List<PointData>(),
				actionAnime = new List<CharaAnimeData>(),
				resultAnime = new List<CharaAnimeData>(),
			};
			route.number = i;
			free[i].ChangeState(CharacterState.Fishery, route, resumed);
			cats.Add(free[i]);
		}
		return cats;
	}

	/// <summary>
	/// Moves the boat to target at speed (units a second); on arrival the fishery takes state. isOut
	/// hides the boat once it is out at sea.
	/// </summary>
	public IEnumerator MoveBoat(Vector3 target, float speed, FisheryManager.FisheryState state, bool isOut)
	{
		while (transform.position != target)
		{
			transform.position = Vector3.MoveTowards(transform.position, target, Mathf.Max(0.01f, speed) * Time.deltaTime);
			yield return null;
		}
		if (isOut) SetPositionOutSide();
		if (FisheryManager.sInstance != null) FisheryManager.sInstance.SetState(state);
	}

	public int GetWaitCatCount()
	{
		return m_WaitCatCount;
	}

	public void AddWaitCatCount()
	{
		m_WaitCatCount++;
	}

	public void ResetWaitCatCount()
	{
		m_WaitCatCount = 0;
	}

	/// <summary>
	/// A cat is aboard; with the whole crew aboard the boat goes out to sea.
	/// </summary>
	public void AddRidingCat()
	{
		m_RidingCatCount++;
		if (m_RidingCatCount >= m_NeedCat && FisheryManager.sInstance != null && FisheryManager.sInstance.m_FisheryState == FisheryManager.FisheryState.RIDING)
		{
			FisheryManager.sInstance.SetState(FisheryManager.FisheryState.FISHING);
			StartCoroutine(MoveBoat(m_OutsidePosition, m_MoveSpeed, FisheryManager.FisheryState.OUTFISHING, true));
		}
	}

	public void TakeRidingCat()
	{
		m_RidingCatCount = Mathf.Max(0, m_RidingCatCount - 1);
	}

	public void ResetRidingCat()
	{
		m_RidingCatCount = 0;
	}

	public void SetPositionOutSide()
	{
		transform.position = m_OutsidePosition;
	}

	public void SetActiveBrokenTexture(bool active)
	{
		if (m_BrokenTexture != null) m_BrokenTexture.SetActive(active);
	}

	public void SetActiveSandbag(bool active)
	{
		if (m_Sandbag != null) m_Sandbag.SetActive(active);
	}

	public void SetRichFlag(bool rich)
	{
		if (m_RichEffect != null) m_RichEffect.SetActive(rich);
	}
}
