/// <summary>
/// A key and a value, as the shop and flower code pass item/count pairs.
/// </summary>
public class Pair<TKey, TValue>
{
	public TKey Key;
	public TValue Value;

	public Pair(TKey key, TValue value)
	{
		Key = key;
		Value = value;
	}
}
