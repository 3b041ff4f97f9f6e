using System.Collections.Generic;
using UnityEngine;

public class BushGenerator : MonoBehaviour
{
    static string PREFAB_NAME = "BushGenerator";
    static int LEFT_LINE_COUNT = 5;
    static int RIGHT_LINE_COUNT = 4;
    /// <summary>
    /// Grid step in local units: each step along a row moves a piece WIDTH_OFFSET in x and
    /// HEIGHT_OFFSET in y.
    /// </summary>
    static int HEIGHT_OFFSET = 1;
    static int WIDTH_OFFSET = 2;

    [SerializeField]
    GameObject m_Bush1;
    [SerializeField]
    GameObject m_Bush2;
    [SerializeField]
    GameObject m_Bush3;

    [SerializeField]
    GameObject m_FieldRock;

    [SerializeField]
    GameObject m_FieldTree1;
    [SerializeField]
    GameObject m_FieldTree2;
    [SerializeField]
    GameObject m_FieldTree3;


    [SerializeField]
    GameObject m_Collider;
    [SerializeField]
    BoxCollider m_ColliderBox;

    [SerializeField]
    GameObject m_BushListLastLeft;
    [SerializeField]
    Vector3 m_BushListLastLeftPos;

    [SerializeField]
    GameObject m_BushListLastRight;
    [SerializeField]
    Vector3 m_BushListLastRightPos;

    [SerializeField]
    GameObject m_BushWeeds4;
    [SerializeField]
    GameObject m_BushWeeds5;

    /// <summary>
    /// Number of pieces in each of the two rows per line; it also sizes and places the collider.
    /// </summary>
    [SerializeField]
    int m_Height = 24;

    /// <summary>
    /// Added to the line number to name lines, so the defaults give BushList25 to BushList29 on the
    /// left and BushList30 to BushList33 on the right.
    /// </summary>
    [SerializeField]
    int m_LeftStartIndex = 25;
    [SerializeField]
    int m_RightStartIndex = 30;

    [SerializeField]
    Vector2 m_StartPosLeft = Vector2.zero;
    [SerializeField]
    Vector2 m_StartPosRight = Vector2.zero;

    public enum Type
    {
        WEEDS4,
        WEEDS5,
    }

    /// <summary>
    /// Per-line weed layout set in the Inspector; the three lists are read in parallel by position,
    /// so position and rotation need at least as many entries as type.
    /// </summary>
    [System.Serializable]
    public class BushWeeds
    {
        public List<Type> type;
        public List<Vector3> position;
        public List<Vector3> rotation;
    }

    /// <summary>
    /// Read with index i for left lines and i + LEFT_LINE_COUNT for right lines, so it needs at
    /// least nine entries.
    /// </summary>
    [SerializeField]
    List<BushWeeds> m_BushWeeds = new List<BushWeeds>();

    /// <summary>
    /// Grid indices that get a field rock; TREE1 to TREE3 below do the same for each tree prefab.
    /// ROCK is checked first, so an index in more than one list becomes a rock.
    /// </summary>
    static List<int> ROCK = new List<int>{963,969,991,994,1025,1088,1116,1171,1179,1266,1299,1353,1380,1384,1387,1471,
        1503,1506,1530,1534,1562,1599,1625,1651,1658,1009,1032,1124,1187,1190,1211,
        1271,1309,1362,1395,1399,1451,1458,1513,1575,1632,1637,980,986,1014,1048,1102,
        1135,1138,1164,1227,1281,1314,1348,1376,1402,1434,1438,1496,1522,1527,1554,
        1585,1588,1641,1644,1677};

    static List<int> TREE1 = new List<int> {984,999,1011,1018,1038,1055,1104,1108,1165,1204,1206,1389,1391,1397,
        1436, 1459,1462,1528,1551,1569,1572,1610,1634,1636,1650,1661,1671,1676};

    static List<int> TREE2 = new List<int>{961,972,993,995,1016,1027,1061,1110,1143,1156,1160,1192,1197,1249,1310,
        1378,1382,1385,1404,1424,1507,1524,1535,1548,1556,1617,1652};
    static List<int> TREE3 = new List<int> { 1072,1082,1094,1117,1149,1209,1231,1245,1254,1258,1272,1335,1350,1357,
        1372,1470,1473,1482,1509,1515,1561,1595,1614,1657
    };

    /// <summary>
    /// Both sides add new children on every call, so a second call builds a second full set beside
    /// the first.
    /// </summary>
    public void GenerateBush()
    {
        GenerateLeft();
        GenerateRight();
    }

    private void GenerateLeft()
    {
        for (int i = 0; i < LEFT_LINE_COUNT; i++)
        {
            // Container for one line; a local position of zero keeps the pieces' local coordinates
            // relative to this generator.
            GameObject bushList = new GameObject();
            bushList.name = "BushList" + (i + m_LeftStartIndex).ToString();
            bushList.transform.parent = transform;
            bushList.transform.localPosition = Vector3.zero;

            for (int j = 0; j < m_Height; j++)
            {
                GameObject bush = null;
                // Each row step adds 30 to the index and each line step subtracts 2, matching the
                // position steps below. Example: i = 0, j = 0 gives 969, which is in ROCK; i = 0,
                // j = 1 gives 999, which is in TREE1.
                int index = 969 + i * -2 + j * 30;
                if (ROCK.Contains(index))
                {
                    bush = _GenerateFieldRock(i);
                }
                else if (TREE1.Contains(index))
                {
                    bush = _GenerateFieldTree1(i);
                }
                else if (TREE2.Contains(index))
                {
                    bush = _GenerateFieldTree2(i);
                }
                else if (TREE3.Contains(index))
                {
                    bush = _GenerateFieldTree3(i);
                }
                else
                {
                    bush = _GenerateBush(i);
                }

                bush.transform.parent = bushList.transform;

                // A row step moves (+2, +1) and a line step moves (-4, +2) from m_StartPosLeft.
                // Example with i = 1, j = 3: x = start.x - 4 + 6 = start.x + 2, y = start.y + 2 +
                // 3 = start.y + 5.
                float x = m_StartPosLeft.x + i * -2 * WIDTH_OFFSET + j * WIDTH_OFFSET;

                float y = m_StartPosLeft.y + i * 2 * HEIGHT_OFFSET + j * HEIGHT_OFFSET;

                // z grows with y, so pieces higher up sit further back in depth.
                float sortY = y + 1;

                bush.transform.localPosition = new Vector3(x, y, sortY);
                // Instantiate appends (Clone) to copies; stripping it keeps the prefab's own name.
                bush.name = bush.name.Replace("(Clone)", string.Empty);
            }


            // Second, staggered row: its index is one lower (968 for i = 0, j = 0) and every piece
            // is shifted one more step along the line, by (-2, +1).
            for (int j = 0; j < m_Height; j++)
            {
                GameObject bush = null;
                int index = 968 + i * -2 + j * 30;
                if (ROCK.Contains(index))
                {
                    bush = _GenerateFieldRock(i);
                }
                else if (TREE1.Contains(index))
                {
                    bush = _GenerateFieldTree1(i);
                }
                else if (TREE2.Contains(index))
                {
                    bush = _GenerateFieldTree2(i);
                }
                else if (TREE3.Contains(index))
                {
                    bush = _GenerateFieldTree3(i);
                }
                else
                {
                    bush = _GenerateBush(i);
                }

                bush.transform.parent = bushList.transform;

                float x = m_StartPosLeft.x + (i * -2 - 1) * WIDTH_OFFSET + j * WIDTH_OFFSET;

                float y = m_StartPosLeft.y + (i * 2 + 1) * HEIGHT_OFFSET + j * HEIGHT_OFFSET;

                float sortY = y + 1;

                bush.transform.localPosition = new Vector3(x, y, sortY);
                bush.name = bush.name.Replace("(Clone)", string.Empty);
            }

            GameObject collider = GameObject.Instantiate(m_Collider) as GameObject;
            collider.transform.parent = bushList.transform;

            // The collider is placed from line geometry, not from the pieces. With the default
            // m_Height of 24 and i = 0, x = start.x + 24 and y = start.y + 12 + 2 = start.y + 14,
            // and each line moves it by (-4, +2). m_Height / 2 is integer division, so an odd
            // height rounds down.
            float colliderWidth = m_StartPosLeft.x + m_Height + i * -2 * WIDTH_OFFSET;
            float colliderHeight = m_StartPosLeft.y + (m_Height / 2 + HEIGHT_OFFSET * 2) + i * 2 * HEIGHT_OFFSET;
            collider.transform.localPosition = new Vector3(colliderWidth, colliderHeight, 0);
            collider.name = collider.name.Replace("(Clone)", string.Empty);
            BoxCollider boxCollider = collider.GetComponent<BoxCollider>();
            // Width scales with row length: 24 * 2.33 = 55.92 for the default height, while the y
            // and z sizes stay 4 and 10.
            boxCollider.size = new Vector3(m_Height * 2.33f, 4, 10);

            // Only the outermost left line gets the closing prefab, placed at the local position
            // set in the Inspector.
            if (i == LEFT_LINE_COUNT - 1)
            {
                GameObject bushListLast = GameObject.Instantiate(m_BushListLastLeft) as GameObject;
                bushListLast.transform.parent = bushList.transform;
                bushListLast.transform.localPosition = m_BushListLastLeftPos;
                bushListLast.name = "BushListLast";
            }

            BushWeeds bushWeed = m_BushWeeds[i];
            for (int j = 0; j < bushWeed.type.Count; j++)
            {
                GameObject weeds = null;
                // Only WEEDS4 and WEEDS5 are handled; each weed is parented under the line with
                // its listed local position and Euler rotation.
                switch (bushWeed.type[j])
                {
                    case Type.WEEDS4:
                        weeds = GameObject.Instantiate(m_BushWeeds4) as GameObject;
                        break;
                    case Type.WEEDS5:
                        weeds = GameObject.Instantiate(m_BushWeeds5) as GameObject;
                        break;
                }

                weeds.transform.parent = bushList.transform;
                weeds.transform.localPosition = bushWeed.position[j];
                weeds.transform.localRotation = Quaternion.Euler(bushWeed.rotation[j]);
                weeds.transform.name = "BushWeeds";
            }
        }
    }

    private void GenerateRight()
    {
        for (int i = 0; i < RIGHT_LINE_COUNT; i++)
        {
            GameObject bushList = new GameObject();
            bushList.name = "BushList" + (i + m_RightStartIndex).ToString();
            bushList.transform.parent = transform;
            bushList.transform.localPosition = Vector3.zero;

            for (int j = 0; j < m_Height; j++)
            {
                GameObject bush = null;
                // On the right side indices rise by 2 per line instead of falling: i = 0, j = 0
                // gives 981, and the second row starts at 982.
                int index = 981 + i * 2 + j * 30;
                if (ROCK.Contains(index))
                {
                    bush = _GenerateFieldRock(i);
                }
                else if (TREE1.Contains(index))
                {
                    bush = _GenerateFieldTree1(i);
                }
                else if (TREE2.Contains(index))
                {
                    bush = _GenerateFieldTree2(i);
                }
                else if (TREE3.Contains(index))
                {
                    bush = _GenerateFieldTree3(i);
                }
                else
                {
                    bush = _GenerateBush(i);
                }

                bush.transform.parent = bushList.transform;

                // Mirrored steps: a line step moves (+4, -2) and a row step (+2, +1) from
                // m_StartPosRight; the second row below is shifted one more step, by (+2, -1).
                float x = m_StartPosRight.x + i * 2 * WIDTH_OFFSET + j * WIDTH_OFFSET;

                float y = m_StartPosRight.y + i * -2 * HEIGHT_OFFSET + j * HEIGHT_OFFSET;

                float sortY = y + 1;

                bush.transform.localPosition = new Vector3(x, y, sortY);
                bush.name = bush.name.Replace("(Clone)", string.Empty);
            }

            for (int j = 0; j < m_Height; j++)
            {
                GameObject bush = null;
                int index = 982 + i * 2 + j * 30;
                if (ROCK.Contains(index))
                {
                    bush = _GenerateFieldRock(i);
                }
                else if (TREE1.Contains(index))
                {
                    bush = _GenerateFieldTree1(i);
                }
                else if (TREE2.Contains(index))
                {
                    bush = _GenerateFieldTree2(i);
                }
                else if (TREE3.Contains(index))
                {
                    bush = _GenerateFieldTree3(i);
                }
                else
                {
                    bush = _GenerateBush(i);
                }

                bush.transform.parent = bushList.transform;

                float x = m_StartPosRight.x + (i * 2 + 1) * WIDTH_OFFSET + j * WIDTH_OFFSET;

                float y = m_StartPosRight.y + (i * -2 - 1) * HEIGHT_OFFSET + j * HEIGHT_OFFSET;

                float sortY = y + 1;


                // Writes each second-row piece's position to the console.
                Debug.Log(x + " " + y);
                bush.transform.localPosition = new Vector3(x, y, sortY);
                bush.name = bush.name.Replace("(Clone)", string.Empty);
            }

            GameObject collider = GameObject.Instantiate(m_Collider) as GameObject;
            collider.transform.parent = bushList.transform;

            // Same sizing as the left collider but mirrored, plus one step of (+2, -1) toward the
            // second row. With the defaults and i = 0 this gives start.x + 26 and start.y + 13.
            float colliderWidth = m_StartPosRight.x + m_Height + i * 2 * WIDTH_OFFSET + WIDTH_OFFSET;
            float colliderHeight = m_StartPosRight.y + (m_Height / 2 + HEIGHT_OFFSET * 2) + i * -2 * HEIGHT_OFFSET - HEIGHT_OFFSET;
            collider.transform.localPosition = new Vector3(colliderWidth, colliderHeight, 0);
            collider.name = collider.name.Replace("(Clone)", string.Empty);
            BoxCollider boxCollider = collider.GetComponent<BoxCollider>();
            boxCollider.size = new Vector3(m_Height * 2.33f, 4, 10);

            if (i == RIGHT_LINE_COUNT - 1)
            {
                GameObject bushListLast = GameObject.Instantiate(m_BushListLastRight) as GameObject;
                bushListLast.transform.parent = bushList.transform;
                bushListLast.transform.localPosition = m_BushListLastRightPos;
                bushListLast.name = "BushListLast";
            }


            // Right lines read the weed layouts that come after the five left ones.
            BushWeeds bushWeed = m_BushWeeds[i + LEFT_LINE_COUNT];
            for (int j = 0; j < bushWeed.type.Count; j++)
            {
                GameObject weeds = null;
                switch (bushWeed.type[j])
                {
                    case Type.WEEDS4:
                        weeds = GameObject.Instantiate(m_BushWeeds4) as GameObject;
                        break;
                    case Type.WEEDS5:
                        weeds = GameObject.Instantiate(m_BushWeeds5) as GameObject;
                        break;
                }

                weeds.transform.parent = bushList.transform;
                weeds.transform.localPosition = bushWeed.position[j];
                weeds.transform.localRotation = Quaternion.Euler(bushWeed.rotation[j]);
                weeds.transform.name = "BushWeeds";
            }
        }
    }

    private GameObject _GenerateBush(int index)
    {
        GameObject bush = null;
        switch (Random.Range(0, 3))
        {
            case 0:
                bush = GameObject.Instantiate(m_Bush1) as GameObject;
                break;
            case 1:
                bush = GameObject.Instantiate(m_Bush2) as GameObject;
                break;
            case 2:
                bush = GameObject.Instantiate(m_Bush3) as GameObject;
                break;
        }
        if (index == 0)
        {
            exSprite fieldBush = bush.GetComponent<exSprite>();
            fieldBush.color = Color.white;
        }
        return bush;
    }

    /// <summary>
    /// Picks one of the three tree prefabs at random, the same way _GenerateBush does, without
    /// parenting or tinting.
    /// </summary>
    private GameObject GenerateTree()
    {
        GameObject tree = null;
        switch (Random.Range(0, 3))
        {
            case 0:
                tree = GameObject.Instantiate(m_FieldTree1) as GameObject;
                break;
            case 1:
                tree = GameObject.Instantiate(m_FieldTree2) as GameObject;
                break;
            case 2:
                tree = GameObject.Instantiate(m_FieldTree3) as GameObject;
                break;
        }

        return tree;
    }

    #region FIELD_ROCK
    private GameObject _GenerateFieldRock(int index)
    {
        GameObject rock = GameObject.Instantiate(m_FieldRock) as GameObject;

        if (index == 0)
        {
            foreach (Transform child in rock.transform)
            {
                exSprite sprite = child.GetComponent<exSprite>();
                sprite.color = Color.white;
            }
            
        }

        return rock;
    }
    #endregion


    #region FIELD_TREE1
    /// <summary>
    /// Same as the rock version, using the first tree prefab; the second and third tree versions
    /// below differ only in their prefab.
    /// </summary>
    private GameObject _GenerateFieldTree1(int index)
    {
        GameObject rock = GameObject.Instantiate(m_FieldTree1) as GameObject;

        if (index == 0)
        {
            foreach (Transform child in rock.transform)
            {
                exSprite sprite = child.GetComponent<exSprite>();
                sprite.color = Color.white;
            }
            
        }

        return rock;
    }
    #endregion

    #region FIELD_TREE2
    private GameObject _GenerateFieldTree2(int index)
    {
        GameObject rock = GameObject.Instantiate(m_FieldTree2) as GameObject;

        if (index == 0)
        {
            foreach (Transform child in rock.transform)
            {
                exSprite sprite = child.GetComponent<exSprite>();
                sprite.color = Color.white;
            }
            
        }

        return rock;
    }
    #endregion

    #region FIELD_TREE3
    private GameObject _GenerateFieldTree3(int index)
    {
        GameObject rock = GameObject.Instantiate(m_FieldTree3) as GameObject;

        if (index == 0)
        {
            foreach (Transform child in rock.transform)
            {
                exSprite sprite = child.GetComponent<exSprite>();
                sprite.color = Color.white;
            }
            
        }

        return rock;
    }
    #endregion
}
