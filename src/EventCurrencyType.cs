/// <summary>
/// Lists event currency kinds as explicit ints; NONE is zero, the default.
/// </summary>
public enum EventCurrencyType : int
{
	NONE = 0,
	ORDER = 1,
	TREE = 2,
	MOLE = 3,
	FRIENDISLAND = 4,
}
