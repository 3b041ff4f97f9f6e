/// <summary>
/// How the shop keeper's speech (ShopAkindo.SetUI) offers an item. ShopAkindo indexes its two button
/// positions with (int)AkindoShopType: SHOP (buy and don't-buy buttons) is 0, Present (one get button,
/// centred) is 1. Purchase is ShopDialog's normal buy, which SetUI shows as SHOP.
/// </summary>
public enum AkindoShopType
{
	SHOP = 0,
	Present = 1,
	Purchase = SHOP,
}
