using UnityEngine;

/// <summary>
/// A pier where cats fish. Each fishing place is a Position: a cat runs to its entry tile and
/// along its routes, tells the pier it has arrived and fishes when the pier lets it.
/// </summary>
public class Pier : DecopartsManager
{
	/// <summary>
	/// A fishing place of the pier.
	/// </summary>
	public class Position
	{
		public Pier Pier;
		public int EntryGrid;
		public Vector3[] Routes;
	}

	/// <summary>
	/// The circle on the water the camera follows while a cat fishes.
	/// </summary>
	public GameObject Circle;

	public void NotifyArrival(Position position, Character chara)
	{
		throw new System.NotImplementedException();
	}

	public void NotifyPreStartFishingFromCat(Character chara, Position position)
	{
		throw new System.NotImplementedException();
	}

	public void NotifyStartFishingFromCat(Character chara, Position position)
	{
		throw new System.NotImplementedException();
	}

	public void NotifyEndFishingFromCat(Character chara, Position position)
	{
		throw new System.NotImplementedException();
	}

	/// <summary>
	/// Frees a place for another cat.
	/// </summary>
	public void ReleasePoint(Position position)
	{
		throw new System.NotImplementedException();
	}
}
