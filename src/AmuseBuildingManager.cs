/*
 * Takes one amusement facility through its build cycle. StartSet restores the saved state on load,
 * and SetBuilding starts a timed build. Update then runs BuildingCountDown until
 * BuildingCompletion shows the present cover. A tap after that runs OpeningBuilding, which grants
 * experience and plays the opening coroutine. SetBuildingCover switches the cover, the icon and
 * the sprite scale together, while door objects stay open as long as any open request is
 * outstanding.
 */
using DynamicAtlas;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AmuseBuildingManager : MonoBehaviour
{
	/// <summary>
	/// Orders items by unlock level, then by object id, reading both from the item table with the
	/// enum cast to an index; for example, levels 3 and 5 give -2, so x sorts first.
	/// </summary>
	private class ItemMenuComparer : Comparer<ItemList>
	{
		public override int Compare(ItemList x, ItemList y)
		{
			ItemListParam itemList = GameController.sInstance.m_ItemList;
			if (itemList.Param[(int)x].UnLockLevel == itemList.Param[(int)y].UnLockLevel)
			{
				return itemList.Param[(int)x].ObjectId - itemList.Param[(int)y].ObjectId;
			}
			return itemList.Param[(int)x].UnLockLevel - itemList.Param[(int)y].UnLockLevel;
		}
	}

	private const int EXPERIENCE_INFLATE = 10;

	private const int EXP_STAR_COUNT = 9;

	[SerializeField]
	private exSprite m_ThisSprite;

	[SerializeField]
	public AMUSE_BUILDING_ID m_AmuseBuildingID;

	[SerializeField]
	public ItemList m_ItemListID;

	[SerializeField]
	private GameObject m_UIGetItem;

	[SerializeField]
	private exAtlas m_CompletionSpriteAtlas;

	[SerializeField]
	private string m_CompletionSpriteName;

	private bool m_IsBuilding;

	public bool m_HasBuildingCompletion;

	/// <summary>
	/// Elapsed time since m_BuildingStartTime, in the units of m_BuildingTime; BuildingCountDown
	/// refreshes it and GetBuildingRemainingTime reads it.
	/// </summary>
	public float m_BuildingFixedTime;

	public float m_BuildingDeltaTime;

	public float m_BuildingTime;

	/// <summary>
	/// Long timestamp from GameController.GetNowTime; StartSet treats 0 as no build in progress,
	/// and BuildingCompletion writes 0.
	/// </summary>
	public long m_BuildingStartTime;

	public GameObject m_BuildingCover;

	public BuildingCoverAnimationManager m_BuildingCoverAnimationManager;

	public GameObject m_BuildingPresentSprites;

	public GameObject m_BuildingSprites;

	public exSprite m_BuildingIcon;

	private Vector3[] m_AnimationObjectsDefoultPosition;

	public GameObject[] m_ExpStarList = new GameObject[9];

	public List<Animation> m_AnimationObjects = new List<Animation>();

	public Transform m_EntryPoint;

	public Transform m_ThreshouldPoint;

	public Transform m_WorkPoint;

	private Vector3 m_FromPosition;

	private Vector3 m_MoveNormalized;

	private float m_Remain;

	private bool m_FrontFlag;

	private ObjectManager m_ObjManager;

	[SerializeField]
	private List<GameObject> m_CloseDoorObjects;

	[SerializeField]
	private List<GameObject> m_OpenDoorObjects;

	/// <summary>
	/// Counts outstanding OpenDoor calls; the doors close only when CloseDoor brings it back to
	/// zero.
	/// </summary>
	private int m_OpenDoorRequestCount;

	private float m_Speed = 4f;

	[SerializeField]
	private GameObject[] activateWhenOpen;

	public bool IsBuilding
	{
		get
		{
			return this.m_IsBuilding;
		}
	}

	public bool HasBuildingCompletion
	{
		get
		{
			return this.m_HasBuildingCompletion;
		}
	}

	/// <summary>
	/// Mirrors a transform's local x when this object has a negative x scale, so (2,1,0) becomes
	/// (-2,1,0); null gives zero.
	/// </summary>
	private Vector3 _TurnPosition(Transform trans)
	{
		if (trans == null)
		{
			return Vector3.zero;
		}
		Vector3 localPosition = trans.localPosition;
		if (base.transform.localScale.x < 0f)
		{
			localPosition = Vector3.Scale(localPosition, new Vector3(-1f, 1f, 1f));
		}
		return localPosition;
	}

	private void Reset()
	{
		this.m_ThisSprite = base.GetComponent<exSprite>();
	}

	/// <summary>
	/// A nonzero start time or a pending completion means the facility is not open yet. In that
	/// case the children are hidden, the wait time comes from the first item whose name matches
	/// this object, and the cover is shown; the cat build resumes only while the countdown is still
	/// running. Otherwise every child is shown with the finished sprite.
	/// </summary>
	public void StartSet()
	{
		if (this.m_BuildingStartTime != 0L || this.m_HasBuildingCompletion)
		{
			this.PurchaseSet();
			ItemListParam itemList = GameController.sInstance.m_ItemList;
			ItemList itemList2 = ItemList.NONE;
			for (int i = 0; i < itemList.Param.Length; i++)
			{
				if (itemList.Param[i].ObjectName.ToString() == base.name)
				{
					itemList2 = itemList.Param[i].ObjectName;
					break;
				}
			}
			this.m_BuildingTime = itemList.Param[(int)itemList2].WaitTime;
			this.m_IsBuilding = true;
			this.SetBuildingCover(true, false);
			if (!this.m_HasBuildingCompletion)
			{
				CatController.ResumeBuild(base.gameObject);
			}
		}
		else
		{
			foreach (Transform transform in base.transform)
			{
				transform.gameObject.SetActive(true);
			}
			this.m_ThisSprite.SetSprite(this.m_CompletionSpriteAtlas, this.m_CompletionSpriteName, false);
			this.SetBuildingCover(false, false);
		}
	}

	/// <summary>
	/// The icon renderer is turned on only after its dynamic atlas sprite finishes loading while
	/// the cover is active. The countdown is paused while FriendIslandController.In() is true.
	/// </summary>
	private void Update()
	{
		if (this.m_BuildingCover != null && this.m_BuildingIcon != null && this.m_BuildingCover.activeInHierarchy && this.m_BuildingIcon.IsLoadComplete())
		{
			DynamicSpriteManager.NotifyBlitComplete(this.m_BuildingIcon);
			this.m_BuildingIcon.GetComponent<Renderer>().enabled = true;
		}
		if (FriendIslandController.In())
		{
			return;
		}
		if (this.m_IsBuilding)
		{
			this.BuildingCountDown();
		}
	}

	/// <summary>
	/// A completed build opens on tap. Otherwise only the accessory shop reacts: it takes the first
	/// nearby free cat whose state allows the shop and shows the empty-cat dialog when no cat
	/// qualifies.
	/// </summary>
	public void OnTap(Vector3 touchPosition)
	{
		if (this.m_HasBuildingCompletion)
		{
			this.OpeningBuilding();
		}
		else
		{
			if (this.m_ObjManager == null)
			{
				this.m_ObjManager = base.GetComponent<ObjectManager>();
			}
			if (base.name == ItemList.ACCESSORYSHOP.ToString())
			{
				Character[] nearFreeCat = CatController.GetNearFreeCat(base.transform.localPosition, 2147483647, null, false);
				Character character = null;
				Character[] array = nearFreeCat;
				for (int i = 0; i < array.Length; i++)
				{
					Character character2 = array[i];
					if (AccessoryUtil.IsAccessoryShopEnableState(character2.State))
					{
						character = character2;
						break;
					}
				}
				if (character == null)
				{
					UIController.OpenCatEmptyDialog();
				}
				else
				{
					Tutorial_BuyAccessoryShop.HasTappedAmuse = true;
					UIController.OpenDialogAccessoryShop(character);
					CatController.Amuse(base.gameObject, character);
					UIController.AllPopUpClose();
				}
			}
		}
	}

	private void SetAmuseDialog()
	{
	}

	/// <summary>
	/// Keeps the last item whose name matches, then sets the start time, the wait time and the flag
	/// that Update's countdown reads.
	/// </summary>
	public void SetBuilding()
	{
		ItemListParam itemList = GameController.sInstance.m_ItemList;
		ItemList itemList2 = ItemList.NONE;
		for (int i = 0; i < itemList.Param.Length; i++)
		{
			if (itemList.Param[i].ObjectName.ToString() == base.name)
			{
				itemList2 = itemList.Param[i].ObjectName;
			}
		}
		this.m_BuildingStartTime = GameController.GetNowTime();
		this.m_BuildingTime = itemList.Param[(int)itemList2].WaitTime;
		this.m_IsBuilding = true;
	}

	/// <summary>
	/// A negative difference, meaning the current time is earlier than the start, restarts the
	/// timer from now. Completion fires once the elapsed time reaches the wait time.
	/// </summary>
	private void BuildingCountDown()
	{
		this.m_BuildingDeltaTime = GameController.GetDiffTime(this.m_BuildingStartTime);
		this.m_BuildingFixedTime = GameController.GetDiffTime(this.m_BuildingStartTime);
		if (this.m_BuildingDeltaTime < 0f)
		{
			this.m_BuildingStartTime = GameController.GetNowTime();
		}
		if (this.m_BuildingTime <= this.m_BuildingDeltaTime)
		{
			this.BuildingCompletion();
		}
	}

	/// <summary>
	/// Wait time minus elapsed time, truncated; a wait of 60 with 12.7 elapsed gives 47. Returns 0
	/// when not building.
	/// </summary>
	public int GetBuildingRemainingTime()
	{
		int result = 0;
		if (this.m_IsBuilding)
		{
			result = (int)(this.m_BuildingTime - this.m_BuildingFixedTime);
		}
		return result;
	}

	/// <summary>
	/// Moves the start back by the whole wait time scaled by 10,000,000, so the next countdown sees
	/// elapsed &gt;= wait and completes; a wait of 30 moves it back by 300,000,000.
	/// </summary>
	public void SkipTime()
	{
		if (this.m_IsBuilding)
		{
			this.m_BuildingStartTime = GameController.GetNowTime() - (long)this.m_BuildingTime * 10000000L;
		}
	}

	public void SendSkipTimeActionLog(bool isSkipAll, string useRuby, UseRubyType useRubyType)
	{
		if (this.m_IsBuilding)
		{
			WebRequest.sInstance.sendSkiptimeActionLog(useRubyType.ToString(), base.name, string.Empty, 1, useRuby);
		}
	}

	/// <summary>
	/// Clears the timing and shows the present form of the cover; the facility stays closed until
	/// it is tapped.
	/// </summary>
	private void BuildingCompletion()
	{
		this.m_BuildingStartTime = 0L;
		this.m_BuildingDeltaTime = 0f;
		this.m_BuildingFixedTime = 0f;
		this.m_IsBuilding = false;
		this.m_HasBuildingCompletion = true;
		this.SetBuildingCover(true, true);
	}

	/// <summary>
	/// Enum.Parse throws unless the object name exactly matches an ItemList member. Grants ten
	/// times ExperiencePoint, so 5 becomes 50, and clears the flag before the coroutine starts so
	/// that further taps do not reopen the facility.
	/// </summary>
	private void OpeningBuilding()
	{
		ItemListParam itemList = GameController.sInstance.m_ItemList;
		ItemList itemId = (ItemList)((int)Enum.Parse(typeof(ItemList), base.name));
		PlayerController.AddExperience(itemList.Param[(int)itemId].ExperiencePoint * 10);
		this.m_HasBuildingCompletion = false;
		base.StartCoroutine(this.OpenFacility());
	}

	/// <summary>
	/// Touch is disabled for the whole sequence: the camera centres above the building and a
	/// drumroll plays for 5 s with the effect. After that the finished look is shown, and 2 s later
	/// touch returns and the effect is destroyed.
	/// </summary>
	private IEnumerator OpenFacility()
	{
		TutorialController.OnStartEffect();
		TouchController.m_TouchableFlag = false;
		Vector3 MoveCenter = base.transform.position + new Vector3(0f, 3.5f, 0f);
		TutorialController.sInstance.SetMoveCamera(MoveCenter, 8f);
		UIController.sInstance.ShowClackerParticle(null);
		// Shifted by -300 in local z and restored by the +300 below; the two shifts must stay
		// paired.
		base.transform.localPosition += new Vector3(0f, 0f, -300f);
		GameObject effect = UnityEngine.Object.Instantiate<GameObject>(GameController.sInstance.m_OpenEffectsPrefab);
		effect.transform.parent = base.transform;
		effect.transform.position = base.transform.position + new Vector3(0f, 3f, 3f);
		SoundManager.GetInstance().Play(SoundManager.SE.DRUMROLL, -1);
		yield return new WaitForSeconds(5f);
		this.SetBuildingCover(false, false);
		int index = this.m_CompletionSpriteAtlas.GetIndexByName(this.m_CompletionSpriteName);
		this.m_ThisSprite.SetSprite(this.m_CompletionSpriteAtlas, index, false);
		this.ChildObjectAllActive();
		base.transform.localPosition += new Vector3(0f, 0f, 300f);
		UIController.InstantiateParticle(UIController.sInstance.m_ColorfulStarParticle, base.transform, new Vector3(0f, 0f, 5f), 1.5f);
		// Hides the effect's first child named Bg for the final 2 seconds.
		foreach (Transform child in effect.transform)
		{
			if (child.name == "Bg")
			{
				child.gameObject.SetActive(false);
				break;
			}
		}
		yield return new WaitForSeconds(2f);
		UIController.sInstance.HideClackerParticle();
		TouchController.m_TouchableFlag = true;
		UnityEngine.Object.Destroy(effect);
		TutorialController.OnStopEffect();
		yield break;
	}

	private string _GetAnimePostfix()
	{
		return base.GetComponent<ObjectManager>().TurnFlag ? "_animation___turn" : "_animation";
	}

	/// <summary>
	/// Restarts clipName from time 0 and samples it so the pose updates this frame; does nothing if
	/// the clip is missing. If a ReStartAnimation component exists, it does the reset instead.
	/// </summary>
	private void _PlayAndReset(Animation anime, string clipName)
	{
		AnimationClip clip = anime.GetClip(clipName);
		if (clip == null)
		{
			return;
		}
		anime.clip = clip;
		ReStartAnimation reStartAnimation = anime.GetComponent<ReStartAnimation>();
		if (reStartAnimation == null)
		{
			anime[clipName].time = 0f;
		}
		else
		{
			reStartAnimation.PreStart(clipName);
		}
		anime.Play(clipName);
		anime.Sample();
	}

	/// <summary>
	/// After a flip, every child Animation switches to the turned or unturned variant of its clip.
	/// With TurnFlag set, walk becomes walk___turn; when TurnFlag is cleared, ___turn is stripped.
	/// Playing animations restart on the new clip, and stopped ones only take the new clip and
	/// sample it.
	/// </summary>
	public void ObjectTurn()
	{
		string animePostfix = this._GetAnimePostfix();
		if (!this.IsBuilding)
		{
			foreach (Animation animation in this.m_AnimationObjects)
			{
				if (animation.isPlaying)
				{
					this._PlayAndReset(animation, animation.name + animePostfix);
				}
			}
		}
		bool turnFlag = base.GetComponent<ObjectManager>().TurnFlag;
		Animation[] componentsInChildren = base.GetComponentsInChildren<Animation>(true);
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			Animation animation2 = componentsInChildren[i];
			AnimationClip clip = animation2.clip;
			if (!(clip == null))
			{
				string text = (!turnFlag) ? clip.name.Replace("___turn", string.Empty) : (clip.name + "___turn");
				if (animation2.isPlaying)
				{
					this._PlayAndReset(animation2, text);
				}
				else
				{
					clip = animation2.GetClip(text);
					if (clip != null)
					{
						animation2.clip = clip;
						animation2.Sample();
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the array at the list's current size and records each animation object's local
	/// position.
	/// </summary>
	public void SetAnimationObjectsDefoultPosition()
	{
		this.m_AnimationObjectsDefoultPosition = new Vector3[this.m_AnimationObjects.Count];
		for (int i = 0; i < this.m_AnimationObjects.Count; i++)
		{
			this.m_AnimationObjectsDefoultPosition[i] = this.m_AnimationObjects[i].transform.localPosition;
		}
	}

	private void ChildObjectAllActive()
	{
		ObjectManager component = base.GetComponent<ObjectManager>();
		if (component != null)
		{
			for (int i = 0; i < component.m_ObjectAllSprite.Count; i++)
			{
				if (component.m_ObjectAllSprite[i] != null)
				{
					component.m_ObjectAllSprite[i].gameObject.SetActive(true);
				}
			}
		}
		GameObject[] array = this.activateWhenOpen;
		for (int j = 0; j < array.Length; j++)
		{
			GameObject gameObject = array[j];
			gameObject.SetActive(true);
		}
	}

	public void SetBuildingFlag(bool flag)
	{
		this.m_IsBuilding = flag;
	}

	/// <summary>
	/// Shows the cover and hides every direct child except those named CompletionItems and
	/// BuildingCover.
	/// </summary>
	public void PurchaseSet()
	{
		this.SetBuildingCover(true, false);
		foreach (Transform transform in base.transform)
		{
			if (transform.name != "CompletionItems" && transform.name != "BuildingCover")
			{
				transform.gameObject.SetActive(false);
			}
		}
	}

	private void LoopWalkAnimation()
	{
	}

	private void LoopBackWalkAnimation()
	{
	}

	private float _GetXScale()
	{
		ObjectManager component = base.GetComponent<ObjectManager>();
		return (!component.TurnFlag) ? 1f : -1f;
	}

	/// <summary>
	/// isPresent chooses the present sprites over the normal construction sprites. The object's own
	/// sprite switches between the cover collider sprite at scale 0.18 and the finished sprite at
	/// 0.03; a turned object under cover gets an x scale of -0.18.
	/// </summary>
	public void SetBuildingCover(bool visibility, bool isPresent = false)
	{
		if (this.m_BuildingCover != null)
		{
			this.m_BuildingCover.SetActive(visibility);
			this.m_BuildingIcon.gameObject.GetComponent<Renderer>().enabled = visibility;
			this.m_BuildingPresentSprites.SetActive(isPresent);
			this.m_BuildingSprites.SetActive(!isPresent);
		}
		float num = this._GetXScale();
		if (visibility)
		{
			this.m_ThisSprite.scale = new Vector2(0.18f * num, 0.18f);
			SpriteUtility.SetSpriteFromName(this.m_ThisSprite, "BuildingCoverCollider", ItemMaterialType.Default);
		}
		else
		{
			this.m_ThisSprite.scale = new Vector2(0.03f * num, 0.03f);
			this.m_ThisSprite.SetSprite(this.m_CompletionSpriteAtlas, this.m_CompletionSpriteName, false);
		}
	}

	/// <summary>
	/// Each call adds a request, so nested opens need the same number of CloseDoor calls.
	/// </summary>
	public void OpenDoor()
	{
		this.m_CloseDoorObjects.ForEach(delegate(GameObject o)
		{
			o.SetActive(false);
		});
		this.m_OpenDoorObjects.ForEach(delegate(GameObject o)
		{
			o.SetActive(true);
		});
		this.m_OpenDoorRequestCount++;
	}

	public void CloseDoor()
	{
		// Clamped at zero so extra closes cannot go negative; two opens followed by one close
		// leave the door open.
		this.m_OpenDoorRequestCount = Mathf.Clamp(this.m_OpenDoorRequestCount - 1, 0, 2147483647);
		if (this.m_OpenDoorRequestCount == 0)
		{
			this.m_CloseDoorObjects.ForEach(delegate(GameObject o)
			{
				o.SetActive(true);
			});
			this.m_OpenDoorObjects.ForEach(delegate(GameObject o)
			{
				o.SetActive(false);
			});
		}
	}

	public void ResetDoor()
	{
		this.m_OpenDoorRequestCount = 0;
		this.m_CloseDoorObjects.ForEach(delegate(GameObject o)
		{
			o.SetActive(true);
		});
		this.m_OpenDoorObjects.ForEach(delegate(GameObject o)
		{
			o.SetActive(false);
		});
	}
}
