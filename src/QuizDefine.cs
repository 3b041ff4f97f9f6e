/*
 * Serialized settings for each difficulty: the level range in which it is asked, its repeat
 * interval in minutes, and its incentive ratios. UnlockQuestionCount is filled in at run time by
 * QuizController.
 */
using System;
using UnityEngine;

public class QuizDefine : DataClassBase
{
	[SerializeField] private Param[] m_Param;

	public Param[] Params
	{
		get { return m_Param; }
	}


	//===================================================

	[Serializable]
	public class Param
	{
		public string Difficulty;   //難易度.
		public int StartLevel;      //開始Lv.
		public int StopLevel;      //終わりのLv.
		public int Freq;    //頻度.分計算.
		public int TotalRatio;      //合算値.60で1問出題.
		public int[] Ratio;         //割合.
		public ItemList[] SpecificItems;//Quizの答えになる食材のうち、特定の名前.

		public int UnlockQuestionCount;		//解放してる問題の数.
	}

}
