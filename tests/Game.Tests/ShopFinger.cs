using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main shop as a player's finger uses it: the HUD's SHOP, the shelves dragged, the level that play
/// reaches (ShopTests, FieldTests).
/// </summary>
public static class ShopFinger
{
	static Vector3 UIScreen(Transform ui) { return UIController.sInstance.m_UICamera.WorldToScreenPoint(ui.position); }

	/// Experience as play earns it, up to the level; the level-up message closed with a tap.
	public static void LevelUpTo(int level)
	{
		while (PlayerController.GetLevel() < level) PlayerController.AddExperience(PlayerController.GetNextLevelExperience() - PlayerController.GetExperience());
		FieldTests.CloseLevelUp();
		Assert.True(EngineHost.RunUntil(() => Singleton<DialogManager>.I.ForefrontPanel == null && TouchController.m_TouchableFlag, 90));
	}

	/// The app put away and started again: the boot, the title's Start, the island.
	public static void Restart()
	{
		EngineHost.SendApplicationPause(true);
		EngineHost.LoadLevel("Boot");
		Assert.True(GameHost.RunUntilTitleOpen(300));
		GameHost.Tap(GameObject.Find("Title/Start"));
		Assert.True(EngineHost.RunUntil(() => BootController.sInstance == null || BootController.sInstance.m_opening == null, 300));
		Assert.True(EngineHost.RunUntil(() => TouchController.m_TouchableFlag, 600));
		EngineHost.RunFrames(10);
	}

	/// A finger dragged from one screen point to another, let go there.
	public static void Drag(Vector3 from, Vector3 to)
	{
		Input.SetMouse(from, true);
		EngineHost.Step();
		for (int i = 1; i <= 6; i++)
		{
			Input.SetMouse(Vector3.Lerp(from, to, i / 6f), true);
			EngineHost.Step();
		}
		Input.SetMouse(to, false);
		EngineHost.Step();
	}

	/// The HUD's SHOP tapped once: the shop opens.
	public static ShopDialog OpenShop()
	{
		GameHost.Tap(GameObject.Find("UI/Shop/SHOP"));
		ShopDialog shop = UIController.GetDialog<ShopDialog>("DialogSHOP");
		Assert.True(EngineHost.RunUntil(() => shop.GetState() == PanelState.OPENED && Singleton<DialogManager>.I.ForefrontPanel == shop, 90));
		return shop;
	}

	/// The shelves dragged until the item's icon is well on the screen; not seen, they are dragged on one
	/// way, and back from their end.
	public static GameObject ShelfIcon(ShopDialog shop, string item)
	{
		float dir = 1f;
		for (int i = 0; i < 30; i++)
		{
			EngineHost.RunFrames(20);
			ShopItemManager found = shop.GetComponentsInChildren<ShopItemManager>().FirstOrDefault(m => m.name == item);
			float y = found != null ? UIScreen(found.transform.Find("ShopItemIcon")).y : -1000f;
			// (the last shelf stops low on the screen)
			if (y > 40f && y < 420f) return found.transform.Find("ShopItemIcon").gameObject;
			// a drag (over 100, so no icon takes it as a tap) moves the shelves about 2.5 times as far, as
			// they glide on after the finger lets go
			float way = found == null ? 150f * dir : Mathf.Clamp((270f - y) / 3f, -150f, 150f);
			way = Mathf.Sign(way) * Mathf.Max(Mathf.Abs(way), 105f);
			float before = shop.m_ScrollObj.transform.localPosition.y;
			Drag(new Vector3(568f, 250f - way / 2f, 0f), new Vector3(568f, 250f + way / 2f, 0f));
			EngineHost.RunFrames(20);
			if (found == null && Mathf.Abs(shop.m_ScrollObj.transform.localPosition.y - before) < 50f) dir = -dir;
		}
		Assert.Fail(item + " not on the shelves");
		return null;
	}

	/// A button of the open shop tapped.
	public static void Tap(ShopDialog shop, string path)
	{
		GameHost.Tap(shop.transform.Find(path).gameObject);
	}
}
