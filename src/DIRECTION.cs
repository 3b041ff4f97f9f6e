/// <summary>
/// Sides of a map cell that have a neighbour of the same object type (MapController.
/// GetSameMapIdForDecoparts ORs the four sides). The combined names are the bit unions:
/// _ALL two sides of one edge, _SYM two opposite sides, NON_ every side except the named one.
/// </summary>
[System.Flags]
public enum DIRECTION
{
	NONE = 0,
	LEFT_UP = 1,
	LEFT_DOWN = 2,
	RIGHT_UP = 4,
	RIGHT_DOWN = 8,

	LEFT_ALL = LEFT_UP | LEFT_DOWN,
	UP_ALL = LEFT_UP | RIGHT_UP,
	DOWN_ALL = LEFT_DOWN | RIGHT_DOWN,
	RIGHT_ALL = RIGHT_UP | RIGHT_DOWN,
	LEFT_UP_SYM = LEFT_UP | RIGHT_DOWN,
	RIGHT_UP_SYM = RIGHT_UP | LEFT_DOWN,

	NON_LEFT_UP = LEFT_DOWN | RIGHT_UP | RIGHT_DOWN,
	NON_LEFT_DOWN = LEFT_UP | RIGHT_UP | RIGHT_DOWN,
	NON_RIGH_UP = LEFT_UP | LEFT_DOWN | RIGHT_DOWN,
	NON_RIGH_DOWN = LEFT_UP | LEFT_DOWN | RIGHT_UP,

	ALL = LEFT_UP | LEFT_DOWN | RIGHT_UP | RIGHT_DOWN,
}
