/// <summary>
/// Lists feature kinds with explicit values; NONE is zero, the default.
/// </summary>
public enum FunctionType
{
	NONE = 0,
	EXPLORER = 1,
	FISHERY = 2,
	RYOTEI = 3,
	SUSHI = 4,
	SNS_TWITTER = 5,
}
