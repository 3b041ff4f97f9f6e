/*
 * Shared helpers for accessories. They strip a marker from gear names, decide whether name plates
 * and the accessory shop apply for a character state, and find the WearAccessoryInfo that holds an
 * accessory. The name-plate check finds the accessory shop building under GameController's
 * AmuseBox and caches its components in static fields.
 */
using UnityEngine;
using System.Collections.Generic;

public static class AccessoryUtil
{
    public static int BEGIN_ITEM_ID = 1434;

    /// <summary>
    /// Filled on the first IsNamePlateEnable call that finds the shop building, then reused.
    /// </summary>
    private static AmuseBuildingManager m_TargetAmuse;

    private static ObjectManager m_TargetAmuseObjectManager;

    // ギアの名前を取得する
    public static List<string> ToGearNames(WearAccessoryInfo accessoriesList)
    {
        List<string> result = new List<string>();
        foreach (Accessory accessory in accessoriesList.AccessoryList)
        {
            // Replace removes every "CL" in the name, not only a leading one.
            result.Add(accessory.name.ToString().Replace("CL", string.Empty));
        }
        return result;
    }

	public static bool IsNamePlateEnable () {
        // The child search repeats on every call until the building exists. A destroyed cached
        // component compares equal to null in Unity, which also triggers a new search.
        if (m_TargetAmuse == null) {
			var go = GameController.sInstance.AmuseBox.transform.FindChild(ItemList.ACCESSORYSHOP.ToString());
			if(go != null)
			{
	            m_TargetAmuse = go.GetComponent<AmuseBuildingManager>();
	            m_TargetAmuseObjectManager = go.GetComponent<ObjectManager>();
			}
        }
        // True only when the building is placed (IsFixed), is not under construction, and has no
        // pending completion.
        if (m_TargetAmuse != null && m_TargetAmuseObjectManager != null && m_TargetAmuseObjectManager.IsFixed() && !m_TargetAmuse.IsBuilding && !m_TargetAmuse.HasBuildingCompletion) {
            return true;
        }
        return false;
    }

    // 特定のステートの時だけ表示する
    public static bool IsNamePlateEnableState(CharacterState state)
    {
        // Uses the same four states as IsAccessoryShopEnableState, but also requires the shop
        // building check to pass.
        if (IsNamePlateEnable())
        {
            switch (state)
            {
                case CharacterState.Walk:
                case CharacterState.Glad:
                case CharacterState.Sleep:
                case CharacterState.Focus:
                    return true;
            }
        }

        return false;
    }

    // 特定のステートの時だけ開く
    public static bool IsAccessoryShopEnableState(CharacterState state)
    {
        switch (state)
        {
            case CharacterState.Walk:
            case CharacterState.Glad:
            case CharacterState.Sleep:
            case CharacterState.Focus:
                return true;
            default:
                return false;
        }
    }

    public static WearAccessoryInfo GetWearAccessoryInfo(Accessory accessory)
    {
        // One accessory can match several part flags; the candidate lists are joined in Head, Eye,
        // Mouth, BodyUp, BodyDown order, and the first info whose AccessoryDictionary holds the
        // name is returned. Otherwise an error is logged and null is returned.
        List<WearAccessoryInfo> partTargets = new List<WearAccessoryInfo>();
        if (AccessoryPartUtil.IsHeadContain(accessory.part))
        {
			partTargets.AddRange(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.Head);
        }
        if (AccessoryPartUtil.IsEyeContain(accessory.part))
        {
			partTargets.AddRange(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.Eye);
        }
        if (AccessoryPartUtil.IsMouthContain(accessory.part))
        {
			partTargets.AddRange(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.Mouth);
        }
        if (AccessoryPartUtil.IsBodyUpContain(accessory.part))
        {
			partTargets.AddRange(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.BodyUp);
        }
        if (AccessoryPartUtil.IsBodyDownContain(accessory.part))
        {
			partTargets.AddRange(EL_Singleton<AccessoryManager>.GetInstance().m_PartPrefabs.BodyDown);
        }

        foreach (WearAccessoryInfo info in partTargets)
        {
            if (info.AccessoryDictionary.ContainsKey(accessory.name))
            {
                return info;
            }
        }

        Debug.LogError("Accessory not found " + accessory.name);
        return null;
    }
}
