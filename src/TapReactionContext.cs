/// <summary>
/// What a character does when the player taps it while in a state.
/// </summary>
public class TapReactionContext
{
	readonly System.Action m_Action;

	TapReactionContext(System.Action action)
	{
		m_Action = action;
	}

	/// <summary>
	/// A reaction that runs the given action at once on the tap.
	/// </summary>
	public static TapReactionContext CreateImmediate(System.Action action)
	{
		return new TapReactionContext(action);
	}

	/// <summary>
	/// Runs the reaction (the character was tapped).
	/// </summary>
	internal void Execute()
	{
		if (m_Action != null)
		{
			m_Action();
		}
	}
}
