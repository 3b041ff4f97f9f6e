/*
 * Shuffles any IList in place by swapping each slot with a random same-or-later index from Unity's
 * Random.
 */
using System;
using System.Collections.Generic;

public static class ListShuffle
{
	/// <summary>
	/// 受け取ったリストをシャッフルする関数
	/// </summary>
	/// <param name="list">リスト型</param>
	public static  void Shuffle<T>( this IList<T> list )
	{
		int n = list.Count;
		
		for (int i = 0; i < n-1; i++)
		{
			int r = UnityEngine.Random.Range(i, n);
			T tmp = list[i];
			list[i] = list[r];
			list[r] = tmp;
		}
	}
}
