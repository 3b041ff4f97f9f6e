// Stand-in for the phone's store (the in-app purchase of rubies). There is no store here: every
// purchase answers "not paid" and nothing is charged or credited. Only a test's own call
// (AnswerForTest) may make it answer otherwise.
using System;
using UnityEngine;

public static class PurchaseService
{
	public enum Result
	{
		NOT_PAID = 0,
		PAID,
	}

	/// <summary>
	/// A ruby pack the store sells: its product id, the rubies it holds and its price.
	/// </summary>
	public class Product
	{
		public string Id;
		public int Ruby;
		public int Price;

		public Product(string id, int ruby, int price)
		{
			Id = id;
			Ruby = ruby;
			Price = price;
		}
	}

	/// <summary>
	/// The packs, cheapest first.
	/// </summary>
	public static readonly Product[] Products =
	{
		new Product("ruby_10", 10, 120),
		new Product("ruby_55", 55, 600),
		new Product("ruby_120", 120, 1200),
		new Product("ruby_260", 260, 2400),
		new Product("ruby_700", 700, 6000),
		new Product("ruby_1500", 1500, 12000),
	};

	static Result sAnswer = Result.NOT_PAID;

	/// <summary>
	/// Asks the store to sell the product; onResult hears the store's answer (here: not paid).
	/// </summary>
	public static void Purchase(string productId, Action<Result> onResult)
	{
		Debug.Log("[Store stand-in] purchase " + productId + ": " + sAnswer);
		if (onResult != null) onResult(sAnswer);
	}

	/// <summary>
	/// Tests only: the answer the next purchases get (NOT_PAID again after EngineHost.Reset is not
	/// implied: set it back).
	/// </summary>
	public static void AnswerForTest(Result answer)
	{
		sAnswer = answer;
	}
}
