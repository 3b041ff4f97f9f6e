/*
 * Builds and lays out the normal shelf of item boxes. Each Update examines one more entry of the
 * game's item parameter list, and for a barn or silo item without a box it instantiates an
 * inactive box from m_itemBaseObj; any creation triggers SetInnerShutter. SetInnerShutter
 * refreshes every ShutterNormalBoxManager under m_ItemListObject. SortBoxes then orders the boxes,
 * toggles the sort frames and the shelf header and background, passes a limit to
 * ShutterParentManager and places the boxes on a three-column grid. SetStepSort stores sort
 * dictionaries that, while enabled, replace whatever SetInnerShutter is given.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ShutterNormalManager : MonoBehaviour {

    public static ShutterNormalManager sInstance;


    /// <summary>
    /// Rebuilt by SetInnerShutter and reordered by SortBoxes; its final order fixes each box's grid
    /// cell.
    /// </summary>
    private List<ShutterNormalBoxManager> m_Boxes = new List<ShutterNormalBoxManager>();

    public GameObject m_ShutterBoxPrefab;
    public Transform m_ItemListObject;
    public Transform m_ShutterTanaBg;
    public GameObject m_ShutterTanaHeader;

    [SerializeField]
    private GameObject m_itemBaseObj;

    [SerializeField]
    private Transform m_itemListRoot;

    private bool m_isStepSort = false;

    private Dictionary<ItemList, int> m_firstSortItems;

    private Dictionary<ItemList, int> m_secondSortItems;

    /// <summary>
    /// Index of the next item parameter to examine; it only grows, so each entry is looked at once
    /// and Update does nothing after it passes the end.
    /// </summary>
    private int offsetNumber;

    void Awake()
    {
        sInstance = this;
    }

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
        CreateShutterItem(1);
    }

    public void ButtonReleased(ButtonManager iButton)
    {
        string name = iButton.name;
        switch (name)
        {
        }
    }
    
    void CreateShutterItem(int count)
    {
        if (GameController.sInstance.m_ItemList.Param.Length <= offsetNumber)
            return;

        bool IsCreated = false;// 生成したかどうか

        GameObject preObj = m_itemBaseObj;
        ShutterNormalBoxManager[] itemList = m_ItemListObject.GetComponentsInChildren<ShutterNormalBoxManager>(true);
        Transform parent = m_itemListRoot;

        ShutterNormalBoxManager target = null;
        // count is the number of parameter entries examined, skipped entries included, not the
        // number of boxes created.
        for (int i = 0; i < count; i++)
        {
            if (GameController.sInstance.m_ItemList.Param.Length <= offsetNumber)
                break;

            var item = GameController.sInstance.m_ItemList.Param[offsetNumber];
            offsetNumber++;

            if (!(item.IsBarnItem || item.IsSiloItem))
                continue;

            // Items that already have a box under m_ItemListObject are skipped.
            if (!itemList.Any(c => c.m_ItemName == item.ObjectName))
            {
                GameObject obj = Instantiate(preObj);
                obj.transform.parent = parent;

                target = obj.GetComponent<ShutterNormalBoxManager>();
                target.m_Count = 0;
                target.m_ItemName = item.ObjectName;
                obj.name = item.ObjectName.ToString();
                obj.gameObject.SetActive(false);

                IsCreated = true;
            }
        }

        if (IsCreated)
        {
            // With step sort enabled, the stored dictionaries replace these nulls.
            SetInnerShutter(null, null);
        }
    }

    public void SetStepSort(bool isEnable, Dictionary<ItemList, int> SortItems = null, Dictionary<ItemList, int> SecondSortItems = null)
    {
        m_isStepSort = isEnable;
        m_firstSortItems = SortItems;
        m_secondSortItems = SecondSortItems;
    }

    public void SetInnerShutter(Dictionary<ItemList, int> SortItems = null, Dictionary<ItemList, int> SecondSortItems = null)
    {
        if (m_isStepSort)
        {
            SortItems = m_firstSortItems;
            SecondSortItems = m_secondSortItems;
        }
        m_Boxes.Clear();
        foreach (Transform child in m_ItemListObject)
        {
            ShutterNormalBoxManager sb = child.GetComponent<ShutterNormalBoxManager>();
            if (sb != null)
            {
                sb.SetSpriteScale();
                sb.SetSpriteOffset();
                sb.SetShutterBoxParam(SortItems, SecondSortItems);
                m_Boxes.Add(sb);
            }
        }
        SortBoxes(SortItems, SecondSortItems);
    }
    
    void SortBoxes(Dictionary<ItemList, int> SortItems, Dictionary<ItemList, int> SecondSortItems)
    {
        // Final order: boxes in SortItems come first, then those only in SecondSortItems, both in
        // the order they were collected before sorting, then every other box by the comparer; a
        // box in both dictionaries ends up in the first group.
        if (SortItems != null)
        {
            var sortBoxes = new List<ShutterNormalBoxManager>();
            var secondSortBoxes = new List<ShutterNormalBoxManager>();
            foreach (var Box in m_Boxes)
            {
                if (SortItems.ContainsKey(Box.m_ItemName))
                {
                    sortBoxes.Add(Box);
                }
                if (SecondSortItems != null && SecondSortItems.ContainsKey(Box.m_ItemName))
                {
                    secondSortBoxes.Add(Box);
                }
            }
            m_Boxes.Sort(new BoxesCompare());

            List<ShutterNormalBoxManager> tmpBox1 = new List<ShutterNormalBoxManager>();
            foreach (var box in m_Boxes)
            {
                if (!secondSortBoxes.Contains(box))
                {
                    tmpBox1.Add(box);
                }
            }
            m_Boxes = tmpBox1;
            m_Boxes.InsertRange(0, secondSortBoxes);

            List<ShutterNormalBoxManager> tmpBox2 = new List<ShutterNormalBoxManager>();
            foreach (var box in m_Boxes)
            {
                if (!sortBoxes.Contains(box))
                {
                    tmpBox2.Add(box);
                }
            }
            m_Boxes = tmpBox2;
            m_Boxes.InsertRange(0, sortBoxes);

            // One sort frame is shown per box in SortItems; frames beyond that count are hidden.
            for (int i = 0; i < ShutterParentManager.sInstance.m_SortFrames.Length; i++)
            {
                ShutterParentManager.sInstance.m_SortFrames[i].gameObject.SetActive(sortBoxes.Count > i);
            }
        }
        else
        {
            m_Boxes.Sort(new BoxesCompare());
            foreach (var itemFlame in ShutterParentManager.sInstance.m_SortFrames)
            {
                itemFlame.gameObject.SetActive(false);
            }
        }

        if (ShutterParentManager.sInstance != null)
        {
            // Counts the boxes SetShutterBoxParam left visible: those with stock, plus any listed
            // in either dictionary.
            int count = SortItems == null ? m_Boxes.Count(c => c.m_Count > 0) : m_Boxes.Count(c => c.m_Count > 0 || SortItems.ContainsKey(c.m_ItemName) || (SecondSortItems != null && SecondSortItems.ContainsKey(c.m_ItemName)));
            if (count > 0)
            {
                m_ShutterTanaHeader.SetActive(true);
                m_ShutterTanaBg.gameObject.SetActive(true);
                // y is the number of full rows of three, and the background goes to the last
                // occupied row: 14 boxes give y 4 with a remainder, so row 4 at -580, and 15 give
                // y 5 with none, so row 4 as well; for 14 the limit is 146*(4-3)+40 = 186.
                int y = count / 3;
                if (count % 3 == 0)
                {
                    ShutterParentManager.sInstance.SetLimit(146.0f * (y <= 3 ? 0 : y - 4) + 40.0f);
                    m_ShutterTanaBg.localPosition = new Vector3(185f, (y - 1) * -145, 6.9f);
                }
                else
                {
                    ShutterParentManager.sInstance.SetLimit(146.0f * (y <= 3 ? 1 : y - 3) + 40.0f);
                    m_ShutterTanaBg.localPosition = new Vector3(185f, y * -145, 6.9f);
                }

                // Up to nine boxes override the limit to 0, and up to twelve override it to 60,
                // replacing the value set above.
                if (count <= 9)
                {
                    ShutterParentManager.sInstance.SetLimit(0);
                }
                else if (count <= 12)
                {
                    ShutterParentManager.sInstance.SetLimit(60);
                }
            }
            else
            {
                m_ShutterTanaHeader.SetActive(false);
                m_ShutterTanaBg.gameObject.SetActive(false);
            }
        }

        // Cells are 185 apart across and 145 down, three per row, so index 4 has mod 1 and sits in
        // row 1 at (185, -145); hidden boxes still take cells, but the comparer places zero-count
        // boxes after those with stock.
        int x = 0;
        for (int i = 0; i < m_Boxes.Count; i++)
        {
            int mod = i % 3;
            m_Boxes[i].transform.localPosition = new Vector3(mod * 185, x * -145, 6.0f);
            if (mod == 2)
                x++;
        }
    }

    /// <summary>
    /// Orders by count, largest first, then by ascending ItemList value: comparing a box of 12 with
    /// one of 5 returns 5-12 = -7, so the 12 box comes first.
    /// </summary>
    class BoxesCompare : System.Collections.Generic.Comparer<ShutterNormalBoxManager>
    {
        public override int Compare(ShutterNormalBoxManager x, ShutterNormalBoxManager y)
        {
            if (x.m_Count != y.m_Count)
            {
                return y.m_Count - x.m_Count;
            }

            return (int)x.m_ItemName - (int)y.m_ItemName;
        }
    }
}
