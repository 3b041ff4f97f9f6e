using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The master data the game is given (src/Resources/MasterData).
/// </summary>
public class MasterDataTests
{
	// GameController.Awake builds its lookups with Add: item names and ids and price rows must be unique,
	// and every item of ItemList must sit at its own row under its own name.
	[Fact]
	public void GameControllerBuildsItsTablesAndEveryItemHasItsRow()
	{
		TestWorld.Begin();
		GameObject go = new GameObject("GameController");
		go.SetActive(false);
		GameController game = go.AddComponent<GameController>();
		game.m_ItemList = Resources.Load<ItemListParam>("MasterData/ItemListParam");
		game.m_ItemPriceListParam = Resources.Load<ItemPriceList>("MasterData/ItemPriceList");
		go.SetActive(true);

		Assert.Empty(EngineHost.Exceptions);
		Assert.Same(game, GameController.sInstance);
		foreach (ItemList item in Enum.GetValues(typeof(ItemList)))
		{
			if (item <= ItemList.NONE)
			{
				continue;
			}
			Assert.Equal(item, GameController.GetItemNameByName(item.ToString()));
			Assert.Equal(item, GameController.GetItemParam(item).ObjectName);
		}
		Assert.Equal(ItemList.FISHERYBOAT1, GameController.GetItemParamByObjectId((int)ItemList.FISHERYBOAT1).ObjectName);
		Assert.Equal(8, GameController.m_ItemPriceList.Count);
	}
}
