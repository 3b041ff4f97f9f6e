/// <summary>
/// What a state keeps the character doing: free (not busy), playing, or working.
/// </summary>
public enum CharacterStateType
{
	Free,
	Play,
	Work,
}
