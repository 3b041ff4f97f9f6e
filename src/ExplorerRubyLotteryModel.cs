/// <summary>
/// Answer of the explorer ruby lottery.
/// </summary>
[System.Serializable]
public class ExplorerRubyLotteryModel : ErrorResponseModel
{
	public bool IS_WIN;
	public int RUBY_COUNT;
}
