/*
 * Lookups returning the scene objects the tutorial points at: facilities, animals, fields, trees,
 * shop items and map data. Most search the children of containers held by GameController by object
 * name and, where checked, skip inactive objects. Several return null when nothing matches, so
 * callers must check the result.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public static class TutorialUtility
{
    public static Transform GetChickenCoop()
    {
        Transform childBox = GameController.sInstance.m_ChickenCoopBox.transform;
        // FindChild looks only at direct children, so the coop must sit directly under the box.
        return childBox.FindChild("CHICKENCOOP");

    }

    public static Transform[] GetChickensInCoop()
    {
        Transform chickenCoop = GetChickenCoop();
        List<Transform> chickenList = new List<Transform>();
        // Chickens are read from the coop's child named "GameObject"; only active children named
        // "CHICKEN" count, so hidden chickens are left out.
        foreach(Transform child in chickenCoop.FindChild("GameObject"))
        {
            if(child.name == "CHICKEN" && child.gameObject.activeSelf)
                chickenList.Add(child);
        }
        return chickenList.ToArray();
        
    }

    public static Transform GetApiary()
    {
        Transform childBox = GameController.sInstance.m_ApiaryBox.transform;
        return childBox.FindChild("APIARY");
    }

    public static Transform[] GetBee()
    {
        Transform api = GetApiary();
        List<Transform> bee = new List<Transform>();
        // A missing apiary gives an empty array.
        if(api != null)
        {
            foreach (Transform child in api.FindChild("GameObject"))
            {
                if (child.name == "BEE" && child.gameObject.activeSelf)
                    bee.Add(child);
            }
        }

        return bee.ToArray();
    }

    public static FieldManager GetFieldByID(int id)
    {
        Transform childBox = GameController.sInstance.m_FieldBox.transform;
        foreach (Transform field in childBox)
        {
            FieldManager manager = field.GetComponent<FieldManager>();
            if (manager != null && manager.m_FieldId == id)
                return manager;
        }

        return null;
    }

    /// <summary>
    /// The result lines up with idArray: slot i holds the field whose id is idArray[i], or null if
    /// none matched. Repeated ids in idArray each get the same field, and if two fields share an id
    /// the later one found wins.
    /// </summary>
    public static FieldManager[] GetFieldsByID(int[] idArray)
    {
        FieldManager[] fieldArray = new FieldManager[idArray.Length];
        Transform childBox = GameController.sInstance.m_FieldBox.transform;
        foreach (Transform field in childBox)
        {
            FieldManager manager = field.GetComponent<FieldManager>();
            if (manager == null) continue;

            for (int i = 0; i < idArray.Length; ++i)
            {
                if (manager.m_FieldId == idArray[i])
                {
                    fieldArray[i] = manager;
                }
            }
        }
        return fieldArray;
    }

    public static TreeManager[] GetBananaTrees()
    {
        List<TreeManager> bananaTreeList = new List<TreeManager>();
        // GetComponentsInChildren searches the whole subtree, and trees are matched by GameObject
        // name.
        TreeManager[] treeManagerArray = GameController.sInstance.m_ValuableTreeBox.transform.GetComponentsInChildren<TreeManager>();
        foreach (TreeManager manager in treeManagerArray)
        {
            if (manager.name == "BANANATREE")
            {
                bananaTreeList.Add(manager);
            }
        }

        return bananaTreeList.ToArray();
    }

    /// <summary>
    /// A character counts as at the shop when its state is WAITSHOP or it stands within 0.1 units
    /// of the shop mat in x and y; comparing sqrMagnitude with 0.01 avoids a square root.
    /// </summary>
    public static bool IsAdjustShop(Transform cat)
    {
        OrderShopCharaManager manager = cat.GetComponent<OrderShopCharaManager>();
        if(manager != null && manager.m_CharaState == OrderShopCharaManager.State.WAITSHOP)
            return true;

        Vector3 shopPos = ShopLineManager.sInstance.m_Mat.transform.position;
        if(((Vector2)(cat.position - shopPos)).sqrMagnitude < 0.01f)
            return true;

        return false;
    }

    /// <summary>
    /// Orders tree states so WAIT comes before every other state and the rest follow enum order;
    /// equal states are never less.
    /// </summary>
    static bool TreeStateLess(TreeManager.TreeState a,TreeManager.TreeState b)
    {
        if (a == b) return false;
        if (a == TreeManager.TreeState.WAIT) return true;
        if (b == TreeManager.TreeState.WAIT) return false;
        return a < b;
    }

    public static TreeManager GetMostGrowthBananaTree()
    {
        var arr = GetBananaTrees();
        if (arr == null||arr.Length == 0) return null;

        TreeManager tree = arr[0];
        for (int i = 1; i < arr.Length; ++i)
        {
            var tmp = arr[i];
            // Keeps the tree with the most harvests, breaking ties by the later state, where WAIT
            // ranks lowest; among fully equal trees the first found stays.
            if (tree.m_HarvestCount < tmp.m_HarvestCount
                || (tree.m_HarvestCount == tmp.m_HarvestCount && TreeStateLess( tree.m_State , tmp.m_State)))
                tree = tmp;
        }
        return tree;
    }

    public static Transform GetBakery()
    {
        return GameController.GetFacilityTransform("BAKERY");
    }

    public static Transform GetItemOnShop(string name)
    {
        if (ShopDialog.sInstance == null)
            Debug.LogError("ShopDialog is null.");
        else
        {
            GameObject scrollObj = ShopDialog.sInstance.m_ScrollObj;
            foreach (Transform page in scrollObj.transform)
            {
                foreach (Transform item in page.transform)
                {
                    if (item.name == name) return item;
                }
            }
        }
        return null;
    }

    public static Vector3 GetPositionByMapID(int mapid)
    {
        // Map ids index MapController.m_MapGrid directly, so the id must lie within the grid.
        return MapController.m_MapGrid[mapid].m_MapPoint;
    }

    public static bool GetIsExtends(int mapid)
    {
        return MapController.m_MapGrid[mapid].m_IsExtended;
    }

    public static Transform GetShopOrderItem()
    {
        ShopOrderDialog dialog = ShopOrderManager.sInstance.GetShopOrderDialog();
        // Returns the first item-count entry of the order dialog.
        return dialog.m_ShopItemCount[0].transform;
    }

	public static Transform GetFacilityItem(string name)
	{
		ProcessingFacilityUI2 panel = ProcessingFacilityUI2.sInstance;
		// Searches only the front page's direct children by name, giving null when absent.
		return panel.m_FrontPage.transform.FindChild(name);
	}


    /// <summary>
    /// All three tests must pass, each reading the grid cell at the object's own map id; the id and
    /// type are fixed values.
    /// </summary>
    static bool _IsTutorialRock(ObjectManager obj)
    {
        int mapId = obj.m_MapId;

        // マスが埋められていない
        if(!GetIsExtends(mapId))
            return false;
        // チュートリアル用のId
        if(obj.m_MapId != 229)
            return false;
        // オブジェクトの種類が岩であるか
        if(MapController.m_MapGrid[mapId].m_ObjectType !=38)
            return false;
        return true;
    }
    public static Transform GetRock()
    {
        foreach (Transform child in GameController.sInstance.m_RockBox.transform)
        {
            ObjectManager manager = child.GetComponent<ObjectManager>();
            // The first active child named ROCK that passes the tutorial test is returned;
            // otherwise null.
            if (!_IsTutorialRock(manager))
                continue;

            if (child.gameObject.activeSelf
                    && child.name == "ROCK")
            {
                return child;
            }
        }

        return null;
    }


    static bool _IsTutorialTree(ObjectManager obj)
    {
        int mapId = obj.m_MapId;
        if(!GetIsExtends(mapId))
            return false;
        // チュートリアル用IDか
        if(obj.m_MapId != 226)
            return false;
        // オブジェクトの種類が木であるか
        if(MapController.m_MapGrid[mapId].m_ObjectType != 40)
            return false;

        return true;
    }
    public static Transform GetTree()
    {
        foreach (Transform child in GameController.sInstance.m_TreeBox.transform)
        {
            ObjectManager manager = child.GetComponent<ObjectManager>();
            if (!_IsTutorialTree(manager))
                continue;


            // Same order of tests as GetRock, matching the name TREE1.
            if (child.gameObject.activeSelf
                    && child.name == "TREE1")
            {
                return child;
            }
        }

        return null;
    }


    public static Transform GetCatBalloon()
    {
        // Finds the spawned balloon by its clone name among the game root's direct children.
        return GameController.sInstance.m_Game.transform.FindChild("CatBalloon(Clone)");
    }

    public static bool IsOpeningShopDialog()
    {
        // True only while the front dialog exists, is active and is named as the shop order
        // dialog.
        return Singleton<DialogManager>.I.ForefrontPanel != null
            && Singleton<DialogManager>.I.ForefrontPanel.gameObject.activeSelf
            && Singleton<DialogManager>.I.ForefrontPanel.name == "DialogShopOrder";
    }
}
