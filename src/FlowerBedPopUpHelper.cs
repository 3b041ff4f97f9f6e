/*
 * Lays out the flower-seed icon popup over a flower bed. SetUI asks GetEnableCount how many seeds
 * are unlocked, hides every icon, then picks one of three tiers by that count: each tier sets a
 * background scale and places the first count icons at that tier's fixed local positions. While
 * the LetsFlower tutorial is unfinished the count is forced to 1, and SetUI flags the flower bed
 * as tapped for that tutorial.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlowerBedPopUpHelper : MonoBehaviour
{
    /// <summary>
    /// Background scale per tier, indexed 0 to 2 from the smallest layout to the largest.
    /// </summary>
    private Vector2[] m_BgScaleList = new Vector2[]
    {
        new Vector2(1f, 1f),
        new Vector2(1.5f, 1.5f),
        new Vector2(2f, 2f)
    };

    public exSprite[] m_Icons;

    public exSprite m_Bg;

    /// <summary>
    /// The three position lists hold 2, 5 and 11 slots; their lengths also set the tier thresholds
    /// in SetUI.
    /// </summary>
    private Vector3[] m_IconPositionList1 = new Vector3[]
    {
        new Vector3(-100f, 200f, -1f),
        new Vector3(-225f, 100f, -1f)
    };

    private Vector3[] m_IconPositionList2 = new Vector3[]
    {
        new Vector3(-100f, 275f, -1f),
        new Vector3(-230f, 200f, -1f),
        new Vector3(-330f, 90f, -1f),
        new Vector3(-240f, 330f, -1f),
        new Vector3(-360f, 215f, -1f)
    };

    private Vector3[] m_IconPositionList3 = new Vector3[]
    {
        new Vector3(-75f, 360f, -1f),
        new Vector3(-180f, 315f, -1f),
        new Vector3(-280f, 240f, -1f),
        new Vector3(-390f, 170f, -1f),
        new Vector3(-460f, 85f, -1f),
        new Vector3(-120f, 465f, -1f),
        new Vector3(-245f, 405f, -1f),
        new Vector3(-345f, 345f, -1f),
        new Vector3(-445f, 270f, -1f),
        new Vector3(-545f, 185f, -1f),
        new Vector3(-215f, 510f, -1f)
    };

    public void SetUI()
    {
        int enableCount = this.GetEnableCount();
        for (int i = 0; i < this.m_Icons.Length; i++)
        {
            this.m_Icons[i].gameObject.SetActive(false);
        }
        this.m_Bg.gameObject.SetActive(true);
        // More than 5 icons uses the 11-slot layout, more than 2 the 5-slot one, otherwise the
        // 2-slot one; e.g. 4 unlocked seeds gives background scale 1.5 and positions from the
        // second list. The count indexes both m_Icons and the chosen list, so it must stay within
        // both lengths.
        if (this.m_IconPositionList2.Length < enableCount)
        {
            this.m_Bg.scale = this.m_BgScaleList[2];
            for (int j = 0; j < enableCount; j++)
            {
                this.m_Icons[j].gameObject.SetActive(true);
                this.m_Icons[j].transform.localScale = new Vector3(1f, 1f, 1f);
                // Only this tier also resets the sprite's own scale.
                this.m_Icons[j].scale = new Vector2(1f, 1f);
                this.m_Icons[j].transform.localPosition = this.m_IconPositionList3[j];
            }
        }
        else if (this.m_IconPositionList1.Length < enableCount)
        {
            this.m_Bg.scale = this.m_BgScaleList[1];
            for (int k = 0; k < enableCount; k++)
            {
                this.m_Icons[k].gameObject.SetActive(true);
                this.m_Icons[k].transform.localScale = new Vector3(1f, 1f, 1f);
                this.m_Icons[k].transform.localPosition = this.m_IconPositionList2[k];
            }
        }
        else
        {
            this.m_Bg.scale = this.m_BgScaleList[0];
            for (int l = 0; l < enableCount; l++)
            {
                this.m_Icons[l].gameObject.SetActive(true);
                this.m_Icons[l].transform.localScale = new Vector3(1f, 1f, 1f);
                this.m_Icons[l].transform.localPosition = this.m_IconPositionList1[l];
            }
        }
        if (!TutorialController.IsTutorialEnd("LetsFlower"))
        {
            Tutorial_LetsFlower.HasTappedFlowerBed = true;
        }
    }

    private int GetEnableCount()
    {
        if (!TutorialController.IsTutorialEnd("LetsFlower"))
        {
            return 1;
        }
        ItemListParam itemList = GameController.sInstance.m_ItemList;
        List<int> list = new List<int>();
        int num = 0;
        // Counts FLOWERSEED items whose unlock level is at or below the player level; e.g. seeds
        // unlocking at 1, 5 and 10 with player level 6 give 2.
        for (int i = 0; i < itemList.Param.Length; i++)
        {
            if (itemList.Param[i].ShopType == ShopType.FLOWERSEED)
            {
                list.Add(itemList.Param[i].UnLockLevel);
            }
        }
        for (int j = 0; j < list.Count; j++)
        {
            if (list[j] <= PlayerController.GetLevel())
            {
                num++;
            }
        }
        return num;
    }
}
