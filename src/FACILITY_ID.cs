/// <summary>
/// Gives each facility a fixed explicit integer, running from 1 to 26.
/// </summary>
public enum FACILITY_ID
{
	/// <summary>
	/// Numbering starts at 1, so default(FACILITY_ID), which is 0, matches no named member.
	/// </summary>
	BAKERY = 1,
	DAIRY = 2,
	FRYER = 3,
	SMOKING = 4,
	GRILL = 5,
	BLENDER = 6,
	POT = 7,
	ICECREAMMAKER = 8,
	KITCHEN = 9,
	CAKEOVEN = 10,
	TOFUFACTORY = 11,
	STEAMER = 12,
	HAMBURGERSHOP = 13,
	PANCAKESHOP = 14,
	SMOOTHIE = 15,
	FISHBAITFACTORY = 16,
	BREADFACTORY = 17,
	BBQGRILL = 18,
	SUSHISHOP = 19,
	SANDWICHFACTORY = 20,
	ODENSTAND = 21,
	CHOCOLATEFACTORY = 22,
	FLORIST = 23,
	SCOOPFACTORY = 24,
	JEWELRYSTUDIO = 25,
	RYOTEI = 26,
}
