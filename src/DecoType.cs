/// <summary>
/// Decoration group of an item. ShopDialog builds one list per value other than NONE and indexes it
/// with (int)type, so the grouped values run from 0 and NONE lies outside them.
/// </summary>
public enum DecoType
{
	NONE = -1,
	ROCKSTAR = 0,
}
