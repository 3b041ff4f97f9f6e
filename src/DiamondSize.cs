/// <summary>
/// Holds integer side lengths numbered one to four, and plane counts, each derived as its side
/// squared at compile time.
/// </summary>
public static class DiamondSize
{
	public const int SIDE_ONE = 1;
	public const int SIDE_FOUR = 2;
	public const int SIDE_NINE = 3;
	public const int SIDE_SIXTEEN = 4;

	/// <summary>
	/// SIDE_FOUR is 2, so PLANE_FOUR becomes 2 * 2 = 4.
	/// </summary>
	public const int PLANE_ONE = (int)(SIDE_ONE * SIDE_ONE);
	public const int PLANE_FOUR = (int)(SIDE_FOUR * SIDE_FOUR);
	public const int PLANE_NINE = (int)(SIDE_NINE * SIDE_NINE);
	public const int PLANE_SIXTEEN = (int)(SIDE_SIXTEEN * SIDE_SIXTEEN);
}
