/// <summary>
/// The florist tutorial.
/// </summary>
public class Tutorial_Florist : TutorialBase2<Tutorial_Florist>
{
	/// <summary>
	/// True once the florist menu was opened.
	/// </summary>
	public static bool HasOpenFloristMenu;
}
