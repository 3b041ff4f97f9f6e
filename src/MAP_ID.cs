/// <summary>
/// Special object types of map cells: the values at or below -1000 (sea, shop ground, locked
/// cells ...) that MapDefaultTypes puts on the ground and that nothing may be built on.
/// </summary>
public class MAP_ID
{
	const int SYSTEM_GRID_MAX = -1000;

	/// <summary>
	/// True when objectType is one of the map's own cell types rather than an item.
	/// </summary>
	public static bool IsSystemGrid(int objectType)
	{
		return objectType <= SYSTEM_GRID_MAX;
	}
}
