/// <summary>
/// Map cell ids (MapController.m_MapGrid index) of fixed places on the field.
/// </summary>
public enum MapFieldID
{
	/// <summary>
	/// A cell of the reserved block (-1001 in MapDefaultTypes) beside the cats' entry road at 194,
	/// where the cat shop stands.
	/// </summary>
	CAT_SHOP = 161,
}
