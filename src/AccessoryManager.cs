/*
 * Keeps the wearable accessory prefabs for five body parts (head, eye, mouth, upper body, lower
 * body) and switches their buy state in the shared item table. Initialize builds a name-keyed
 * dictionary for each serialized part list. GetWearAccessoryInfo then resolves an ItemList value
 * through those dictionaries. UpdateItemLIst and ResetItemList write ShopType on entries of
 * GameController.sInstance.m_ItemList, indexed by item id. Until Initialize has filled the
 * dictionaries, name lookups find nothing and return null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AccessoryManager : EL_Singleton<AccessoryManager>
{
    /// <summary>
    /// Unity's serializer does not handle Dictionary fields, so only the lists come from the
    /// inspector and the D-prefixed maps have to be rebuilt at runtime.
    /// </summary>
    [Serializable]
    public class PartPrefabs
    {
		public List<WearAccessoryInfo> Head = new List<WearAccessoryInfo>();
		public Dictionary<string, WearAccessoryInfo> DHead = new Dictionary<string, WearAccessoryInfo>();
        public List<WearAccessoryInfo> Eye = new List<WearAccessoryInfo>();
        public Dictionary<string, WearAccessoryInfo> DEye = new Dictionary<string, WearAccessoryInfo>();
        public List<WearAccessoryInfo> Mouth = new List<WearAccessoryInfo>();
        public Dictionary<string, WearAccessoryInfo> DMouth = new Dictionary<string, WearAccessoryInfo>();
        public List<WearAccessoryInfo> BodyUp = new List<WearAccessoryInfo>();
        public Dictionary<string, WearAccessoryInfo> DBodyUp = new Dictionary<string, WearAccessoryInfo>();
        public List<WearAccessoryInfo> BodyDown = new List<WearAccessoryInfo>();
		public Dictionary<string, WearAccessoryInfo> DBodyDown = new Dictionary<string, WearAccessoryInfo>();

		/// <summary>
		/// Replaces the initializer-made lists with new empty ones; the dictionaries keep their
		/// initializer instances.
		/// </summary>
		public PartPrefabs()
		{
			Head = new List<WearAccessoryInfo>();
			Eye = new List<WearAccessoryInfo>();
			Mouth = new List<WearAccessoryInfo>();
			BodyUp = new List<WearAccessoryInfo>();
			BodyDown = new List<WearAccessoryInfo>();
		}
	}


    public PartPrefabs m_PartPrefabs = new PartPrefabs();


	/// <summary>
	/// Each map is recreated and keyed by its prefab's GameObject name. Dictionary.Add throws on a
	/// name repeated within one part, but the same name may appear in two different parts.
	/// </summary>
	protected override void Initialize()
	{
		m_PartPrefabs.DHead = new Dictionary<string, WearAccessoryInfo>();
		m_PartPrefabs.Head.ForEach(wear =>
								   {
									   m_PartPrefabs.DHead.Add(wear.gameObject.name, wear);
								   }
								  );
		
		m_PartPrefabs.DEye = new Dictionary<string, WearAccessoryInfo>();
		m_PartPrefabs.Eye.ForEach(wear =>
								  {
									  m_PartPrefabs.DEye.Add(wear.gameObject.name, wear);
								  }
								 );
		
		m_PartPrefabs.DMouth = new Dictionary<string, WearAccessoryInfo>();
		m_PartPrefabs.Mouth.ForEach(wear =>
									{
										m_PartPrefabs.DMouth.Add(wear.gameObject.name, wear);
									}
								   );
		
		m_PartPrefabs.DBodyUp = new Dictionary<string, WearAccessoryInfo>();
		m_PartPrefabs.BodyUp.ForEach(wear =>
									 {
										 m_PartPrefabs.DBodyUp.Add(wear.gameObject.name, wear);
									 }
									);
		
		m_PartPrefabs.DBodyDown = new Dictionary<string, WearAccessoryInfo>();
		m_PartPrefabs.BodyDown.ForEach(wear =>
									   {
										   m_PartPrefabs.DBodyDown.Add(wear.gameObject.name, wear);
									   }
									  );
	}

    /// <summary>
    /// The key is the enum value's name, so a value matches a prefab whose GameObject has exactly
    /// that name. Parts are searched as Head, Eye, Mouth, BodyUp, BodyDown; the first hit wins, and
    /// null means no part has it.
    /// </summary>
    public WearAccessoryInfo GetWearAccessoryInfo(ItemList itemList)
    {
        if (m_PartPrefabs.DHead.ContainsKey(itemList.ToString()))
        {
            return m_PartPrefabs.DHead[itemList.ToString()];
        }
        if (m_PartPrefabs.DEye.ContainsKey(itemList.ToString()))
        {
            return m_PartPrefabs.DEye[itemList.ToString()];
        }
        if (m_PartPrefabs.DMouth.ContainsKey(itemList.ToString()))
        {
            return m_PartPrefabs.DMouth[itemList.ToString()];
        }
        if (m_PartPrefabs.DBodyUp.ContainsKey(itemList.ToString()))
        {
            return m_PartPrefabs.DBodyUp[itemList.ToString()];
        }
        if (m_PartPrefabs.DBodyDown.ContainsKey(itemList.ToString()))
        {
            return m_PartPrefabs.DBodyDown[itemList.ToString()];
        }
        return null;
    }

	/// <summary>
	/// Only entries that already hold one of the two accessory shop types change; null entries and
	/// other shop types are left as they are.
	/// </summary>
	public void UpdateItemLIst(int itemId, bool isBuyable, float rem)
	{
		ItemListParam itemList = GameController.sInstance.m_ItemList;
		ItemListParam.InnerClass innerClass = itemList.Param[itemId];
		
		if(innerClass != null)
		{
			if(innerClass.ShopType == ShopType.ACCESSORIES_BUYABLE
			   || innerClass.ShopType == ShopType.ACCESSORIES_NONBUYABLE)
			{
				// Buyable needs both the flag and a strictly positive rem: with rem 0.0 and
				// isBuyable true the item still becomes nonbuyable.
				if(isBuyable && rem > 0.0f)
				{
					itemList.Param[itemId].ShopType = ShopType.ACCESSORIES_BUYABLE;
				}
				else
				{
					itemList.Param[itemId].ShopType = ShopType.ACCESSORIES_NONBUYABLE;
				}
			}
		}
	}

	// 売場を初期化
	public void ResetItemList()
	{
		// Demotes every buyable accessory of all five parts to nonbuyable; nonbuyable and
		// non-accessory entries are untouched. Each entry is found by casting info.ToItemList() to
		// int, so the ItemList value has to equal the item's position in Param.
		ItemListParam itemList = GameController.sInstance.m_ItemList;

		foreach(WearAccessoryInfo info in m_PartPrefabs.Head)
		{
			if(itemList.Param[(int)info.ToItemList()] != null)
			{
				if(itemList.Param[(int)info.ToItemList()].ShopType == ShopType.ACCESSORIES_BUYABLE)
				{
					itemList.Param[(int)info.ToItemList()].ShopType = ShopType.ACCESSORIES_NONBUYABLE;
				}
			}
		}
		foreach(WearAccessoryInfo info in m_PartPrefabs.Eye)
		{
			if(itemList.Param[(int)info.ToItemList()] != null)
			{
				if(itemList.Param[(int)info.ToItemList()].ShopType == ShopType.ACCESSORIES_BUYABLE)
				{
					itemList.Param[(int)info.ToItemList()].ShopType = ShopType.ACCESSORIES_NONBUYABLE;
				}
			}
		}
		foreach(WearAccessoryInfo info in m_PartPrefabs.Mouth)
		{
			if(itemList.Param[(int)info.ToItemList()] != null)
			{
				if(itemList.Param[(int)info.ToItemList()].ShopType == ShopType.ACCESSORIES_BUYABLE)
				{
					itemList.Param[(int)info.ToItemList()].ShopType = ShopType.ACCESSORIES_NONBUYABLE;
				}
			}
		}
		foreach(WearAccessoryInfo info in m_PartPrefabs.BodyUp)
		{
			if(itemList.Param[(int)info.ToItemList()] != null)
			{
				if(itemList.Param[(int)info.ToItemList()].ShopType == ShopType.ACCESSORIES_BUYABLE)
				{
					itemList.Param[(int)info.ToItemList()].ShopType = ShopType.ACCESSORIES_NONBUYABLE;
				}
			}
		}
		foreach(WearAccessoryInfo info in m_PartPrefabs.BodyDown)
		{
			if(itemList.Param[(int)info.ToItemList()] != null)
			{
				if(itemList.Param[(int)info.ToItemList()].ShopType == ShopType.ACCESSORIES_BUYABLE)
				{
					itemList.Param[(int)info.ToItemList()].ShopType = ShopType.ACCESSORIES_NONBUYABLE;
				}
			}
		}
	}
}
