/// <summary>
/// The accessory shop tutorial: buying an accessory for a mannequin.
/// </summary>
public class Tutorial_BuyAccessoryShop : TutorialBase2<Tutorial_BuyAccessoryShop>
{
	/// <summary>
	/// True once the player tapped the amusement building of the accessory shop.
	/// </summary>
	public static bool HasTappedAmuse;

	/// <summary>
	/// True while the accessory shop should scroll to the mannequin of TARGET_ITEM.
	/// </summary>
	public static bool m_IsAutoScrollRequest;

	/// <summary>
	/// The accessory the tutorial has the player buy.
	/// </summary>
	public static ItemList TARGET_ITEM;

	public static void OnTapAccessoryMannequin(WearAccessoryInfo wearInfo)
	{
		throw new System.NotImplementedException();
	}
}
