/// <summary>
/// Copyright notice an item needs (ItemListParam.InnerClass.CopyRightType). The code's switches send
/// every other value to their default case (no notice), so 0, the value of a row that sets none, has no name.
/// </summary>
public enum CopyRightType
{
	FUNASSYI = 1,
	PKIDS = 2,
	SNOOPY = 3,
}
