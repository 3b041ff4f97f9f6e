/// <summary>
/// A cat of the player's island.
/// </summary>
public class Cat : Character
{
}
