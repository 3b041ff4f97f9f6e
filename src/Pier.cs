using System.Collections.Generic;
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

	/// <summary>
	/// The fishing rod given to the cat that fishes.
	/// </summary>
	public FishingRod Rod;

	readonly Dictionary<Position, Character> m_Users = new Dictionary<Position, Character>();

	/// <summary>
	/// The cat that fishes now, if any.
	/// </summary>
	public Character FishingCat { get; private set; }

	/// <summary>
	/// Takes a free place for a cat: false when the place is taken.
	/// </summary>
	public bool Reserve(Position position)
	{
		if (m_Users.ContainsKey(position))
		{
			return false;
		}
		position.Pier = this;
		m_Users.Add(position, null);
		return true;
	}

	/// <summary>
	/// The cat has reached its place: it gets the rod and starts once no other cat fishes.
	/// </summary>
	public void NotifyArrival(Position position, Character chara)
	{
		m_Users[position] = chara;
		var state = chara.CurrentState as CharacterState_Fishing;
		if (state == null || FishingCat != null)
		{
			return;
		}
		FishingCat = chara;
		state.Rod = Rod;
		state.StartFishing();
	}

	public void NotifyPreStartFishingFromCat(Character chara, Position position)
	{
		if (Circle != null)
		{
			Circle.SetActive(false);
		}
	}

	public void NotifyStartFishingFromCat(Character chara, Position position)
	{
		if (Circle != null)
		{
			Circle.SetActive(true);
		}
	}

	public void NotifyEndFishingFromCat(Character chara, Position position)
	{
		if (Circle != null)
		{
			Circle.SetActive(false);
		}
		if (FishingCat == chara)
		{
			FishingCat = null;
		}
		// The next cat waiting at the pier may fish now.
		foreach (var pair in new List<KeyValuePair<Position, Character>>(m_Users))
		{
			if (pair.Value != null && pair.Value != chara)
			{
				var state = pair.Value.CurrentState as CharacterState_Fishing;
				if (state != null && state.IsWaiting())
				{
					NotifyArrival(pair.Key, pair.Value);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Frees a place for another cat.
	/// </summary>
	public void ReleasePoint(Position position)
	{
		Character chara;
		if (m_Users.TryGetValue(position, out chara) && chara != null && FishingCat == chara)
		{
			FishingCat = null;
		}
		m_Users.Remove(position);
	}
}
