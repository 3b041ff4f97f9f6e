/// <summary>
/// What a character does when the player taps it while in a state.
/// </summary>
public class TapReactionContext
{
	/// <summary>
	/// A reaction that runs the given action at once on the tap.
	/// </summary>
	public static TapReactionContext CreateImmediate(System.Action action)
	{
		throw new System.NotImplementedException();
	}
}
