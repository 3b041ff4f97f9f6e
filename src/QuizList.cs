/*
 * Serialized question data. For each name in Difficulty, the QuizSet at the same index holds its
 * quizzes, which QuizController expects sorted by UnlockLevel.
 */
using System;
using UnityEngine;

public class QuizList : DataClassBase
{
	[Serializable]
	public class Quiz	//質問単位
	{
		public int          UnlockLevel;//解放したLv.
		public QuizType     Type;
		public ItemList     Question;   //問題要素.
		public ItemList     Answer;     //答え.
		public ItemList[]   Mistakes;   //間違いランダムで突っ込むのでいっぱい.スペシャル食材をまぜてもいいかんじ.
	};

	[Serializable]
	public class QuizSet	//難易度ごとの質問リスト
	{
		public Quiz[]       Quizzes;
	}

	[SerializeField] public QuizSet[] QuizSetEachDifficulty;
	[SerializeField] public string[] Difficulty;
	//解放したら出題リストに格納.
}
