using UnityEngine;

/// <summary>
/// The grow meter over a tapped object that is at work (a growing field, tree or animal, a flower
/// bed, the explorer, the fishery, a building or an extension): the time left, a bar, the item,
/// and a skip button that offers to finish it with rubies. UIController binds one target at a time.
/// </summary>
public class GrowMeter : MonoBehaviour
{
	public static GrowMeter sInstans;

	public exSprite m_Meter;
	public exSprite m_CropImages;
	public TextMesh m_Timer;

	public bool CountFlag = false;
	public ItemList m_TargetItem;

	// The target; ResetManager clears them all.
	public FieldManager Farm;
	public FlowerBedManager m_FlowerBed;
	public ExplorerManager m_Explorer;
	public FisheryManager m_Fishery;
	public AnimalManager Animal;
	public TreeManager Tree;
	public ProcessingFacilityManager Facility;
	public AmuseBuildingManager m_Amuse;
	public ExtendFieldManager Extend;
	public ExtendBuildingObject ExtendBuilding;

	void Awake()
	{
		sInstans = this;
	}

	void Update()
	{
		if (!CountFlag)
		{
			return;
		}
		float remaining, total;
		bool working;
		if (!GetTime(out remaining, out total, out working))
		{
			return;
		}
		if (!working)
		{
			// The work is over: the meter goes away (a finished animal keeps "READY TO COLLECT").
			if (Animal != null && Animal.m_State == AnimalManager.AnimalState.FINISH)
			{
				m_Meter.scale = new Vector2(1f, 1f);
				return;
			}
			CountFlag = false;
			gameObject.SetActive(false);
			return;
		}
		int seconds = Mathf.Max(0, Mathf.CeilToInt(remaining));
		m_Timer.text = GameController.sInstance.ConvertTimer(seconds);
		m_Meter.scale = new Vector2(total > 0f ? Mathf.Clamp01(1f - remaining / total) : 1f, 1f);
	}

	// Time left and in all of the bound target's work; false when nothing is bound.
	bool GetTime(out float remaining, out float total, out bool working)
	{
		remaining = total = 0f;
		working = false;
		if (Farm != null)
		{
			total = Farm.m_GrowTime;
			remaining = Farm.m_GrowTime - Farm.m_FixedTime;
			working = Farm.m_State == FieldManager.FieldState.WithCrops;
		}
		else if (m_FlowerBed != null)
		{
			total = m_FlowerBed.m_GrowTime;
			remaining = m_FlowerBed.m_GrowTime - m_FlowerBed.m_ElapsedTime;
			working = m_FlowerBed.m_GrowState != FlowerBedManager.GrowState.NONE && remaining > 0f;
		}
		else if (m_Explorer != null)
		{
			total = m_Explorer.m_ExplorerTime;
			remaining = m_Explorer.m_ExplorerTime - m_Explorer.m_ElapsedTime;
			working = m_Explorer.m_ExplorerState == ExplorerManager.ExplorerState.EXPLORING;
		}
		else if (m_Fishery != null)
		{
			if (FisheryManager.IsUsingBoatRepairing())
			{
				total = m_Fishery.m_RepairTime;
				remaining = m_Fishery.m_RepairTime - m_Fishery.m_ElapsedRepairTime;
			}
			else
			{
				total = m_Fishery.m_FisheryTime;
				remaining = m_Fishery.m_FisheryTime - m_Fishery.m_ElapsedTime;
			}
			working = remaining > 0f;
		}
		else if (Animal != null)
		{
			total = Animal.GrowTime;
			remaining = Animal.GrowTime - Animal.m_FixedTime;
			working = Animal.m_State == AnimalManager.AnimalState.GROWING;
		}
		else if (Tree != null)
		{
			total = Tree.m_GrowTime;
			remaining = Tree.m_GrowTime - Tree.m_FixedTime;
			working = Tree.m_State == TreeManager.TreeState.GROW;
		}
		else if (Facility != null)
		{
			total = Facility.m_BuildingTime;
			remaining = Facility.m_BuildingTime - Facility.m_BuildingFixedTime;
			working = remaining > 0f;
		}
		else if (m_Amuse != null)
		{
			total = m_Amuse.m_BuildingTime;
			remaining = m_Amuse.m_BuildingTime - m_Amuse.m_BuildingFixedTime;
			working = remaining > 0f;
		}
		else if (Extend != null)
		{
			total = Extend.GetExtendTime();
			remaining = Extend.GetDiffTime();
			working = Extend.m_IsExtending;
		}
		else if (ExtendBuilding != null)
		{
			total = ExtendBuilding.GetExtendTime();
			remaining = ExtendBuilding.GetDiffTime();
			working = ExtendBuilding.IsExtending();
		}
		else
		{
			return false;
		}
		return true;
	}

	// The bound target's object.
	GameObject GetTarget()
	{
		if (Farm != null) return Farm.gameObject;
		if (m_FlowerBed != null) return m_FlowerBed.gameObject;
		if (m_Explorer != null) return m_Explorer.gameObject;
		if (m_Fishery != null) return m_Fishery.gameObject;
		if (Animal != null) return Animal.gameObject;
		if (Tree != null) return Tree.gameObject;
		if (Facility != null) return Facility.gameObject;
		if (m_Amuse != null) return m_Amuse.gameObject;
		if (Extend != null) return Extend.gameObject;
		if (ExtendBuilding != null) return ExtendBuilding.gameObject;
		return null;
	}

	public void ResetManager()
	{
		Farm = null;
		m_FlowerBed = null;
		m_Explorer = null;
		m_Fishery = null;
		Animal = null;
		Tree = null;
		Facility = null;
		m_Amuse = null;
		Extend = null;
		ExtendBuilding = null;
		m_TargetItem = ItemList.NONE;
		if (m_Timer != null)
		{
			m_Timer.text = string.Empty;
		}
	}

	/// <summary>
	/// Shows item at size (pixels of its longer side).
	/// </summary>
	public void Apply(ItemList item, float size)
	{
		if (m_CropImages != null)
		{
			UIController.SetItemSpriteAutoScale(m_CropImages, item, size);
		}
	}

	/// <summary>
	/// Shows the sprite named spriteName at size.
	/// </summary>
	public void Apply(string spriteName, float size)
	{
		if (m_CropImages != null)
		{
			UIController.SetItemSpriteAutoScaleFromName(m_CropImages, spriteName, size);
		}
	}

	/// <summary>
	/// The skip button (ButtonManager.MethodToEnded): offers to finish the work with rubies.
	/// </summary>
	public void ButtonReleased(ButtonManager button)
	{
		float remaining, total;
		bool working;
		GameObject target = GetTarget();
		if (target == null || !GetTime(out remaining, out total, out working) || !working)
		{
			return;
		}
		int rubies = GameController.getShortageRubyCount((long)Mathf.Max(0f, remaining));
		UIController.OpenUseRubyDialog(rubies, target, "skiptime");
		CountFlag = false;
		gameObject.SetActive(false);
	}
}
