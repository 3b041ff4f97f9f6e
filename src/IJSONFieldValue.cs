/// <summary>
/// Lets a field value render itself as a string through Serialize.
/// </summary>
public interface IJSONFieldValue
{
	string Serialize();
}
