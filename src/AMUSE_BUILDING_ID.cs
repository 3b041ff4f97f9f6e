/// <summary>
/// Which amusement building an AmuseBuildingManager is (set in the inspector).
/// </summary>
public enum AMUSE_BUILDING_ID
{
}
