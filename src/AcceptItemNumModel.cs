/// <summary>
/// Serializable pair of an item type and an item count, both starting at zero.
/// </summary>
[System.Serializable]
public class AcceptItemNumModel
{
    public int type = 0;   //道具类型
    public int num = 0;    //道具数量

    public AcceptItemNumModel()
    { }
}
