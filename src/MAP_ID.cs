/// <summary>
/// Map cell object types.
/// </summary>
public class MAP_ID
{
	/// <summary>
	/// True for the object types the map reserves for itself (the -1000 .. -1005 cells of
	/// MapDefaultTypes); such cells carry no tile.
	/// </summary>
	public static bool IsSystemGrid(int objectType)
	{
		throw new System.NotImplementedException();
	}
}
