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
	/// Cats the boat needs.
	/// </summary>
	public int m_NeedCat;
	/// <summary>
	/// Position of the boat at the pier.
	/// </summary>
	public Vector3 m_OriginPosition;
	public float m_MoveSpeed;
	public GameObject m_Rope;

	/// <summary>
	/// Creates the cats that go fishing and sends them along the routes; returns them.
	/// </summary>
	public List<Character> AddCatController(int needPeople)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Creates the cats of a trip under way (after a restart) and returns them.
	/// </summary>
	public List<Character> ResumeAddCatController(int needPeople)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Moves the boat to target at speed, then sets the fishery to state.
	/// </summary>
	public IEnumerator MoveBoat(Vector3 target, float speed, FisheryManager.FisheryState state, bool isOut)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Cats that have reached the boarding place.
	/// </summary>
	public int GetWaitCatCount()
	{
		throw new System.NotImplementedException();
	}

	public void AddWaitCatCount()
	{
		throw new System.NotImplementedException();
	}

	public void ResetWaitCatCount()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// A cat is on board.
	/// </summary>
	public void AddRidingCat()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// A cat has left the boat.
	/// </summary>
	public void TakeRidingCat()
	{
		throw new System.NotImplementedException();
	}

	public void ResetRidingCat()
	{
		throw new System.NotImplementedException();
	}

	public void SetPositionOutSide()
	{
		throw new System.NotImplementedException();
	}

	public void SetActiveBrokenTexture(bool active)
	{
		throw new System.NotImplementedException();
	}

	public void SetActiveSandbag(bool active)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the boat with a rich catch.
	/// </summary>
	public void SetRichFlag(bool rich)
	{
		throw new System.NotImplementedException();
	}
}
