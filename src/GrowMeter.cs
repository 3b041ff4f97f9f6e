using UnityEngine;

/// <summary>
/// The meter that shows how long a crop, animal, building or extension still needs.
/// </summary>
public class GrowMeter : MonoBehaviour
{
	public static GrowMeter sInstans;

	public exSprite m_Meter;
	public exSprite m_CropImages;
	public TextMesh m_Timer;

	/// <summary>
	/// Set while the meter counts down.
	/// </summary>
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

	public void ResetManager()
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the item's icon, fitted to size.
	/// </summary>
	public void Apply(ItemList item, float size)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Shows the sprite of that name, fitted to size.
	/// </summary>
	public void Apply(string spriteName, float size)
	{
		throw new System.NotImplementedException();
	}
}
