/*
 * Holds three strings describing where a user came from. String() joins them into one labelled
 * line.
 */
using UnityEngine;

/* Scene間を跨いで渡すためのAttribute情報 */
public class UserFromAttributeData
{
	public string fromAffiliate;
	public string fromCode;
	public string fromParam;
	public string String()
	{
		return "fromAffiliate:" + fromAffiliate + ", fromCode:" + fromCode + ", fromParam:" + fromParam;
	}
}
