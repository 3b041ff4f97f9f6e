/// <summary>
/// Kind of present a ROCKSTAR hands out (RockStarGetItem).
/// </summary>
public enum PresentItemType
{
	COIN,
	PRODUCT,
	DECOPART,
}
