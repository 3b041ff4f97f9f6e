/// <summary>
/// A cached asset and the number of its users.
/// </summary>
public class ReferenceCountingAsset
{
}
