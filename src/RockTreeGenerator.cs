/*
 * Scatters randomly chosen trees and rocks under this object on a grid of map IDs numbered 30 per
 * row. GenerateRockTree draws IDs in the range from m_StartIndex up to but not including
 * m_EndIndex, and redraws any ID that falls in column 29. It converts each ID to a local position
 * with CalculateMapIdToPos and instantiates a prefab there, placing m_TreeCount trees first and
 * then m_RockCount rocks.
 */
using UnityEngine;

public class RockTreeGenerator : MonoBehaviour
{
    [SerializeField]
    GameObject m_Rock;

    [SerializeField]
    GameObject m_Tree1;
    [SerializeField]
    GameObject m_Tree2;
    [SerializeField]
    GameObject m_Tree3;

    [SerializeField]
    int m_StartIndex = 960;
    [SerializeField]
    int m_EndIndex = 1680;
    [SerializeField]
    int m_StartX = 4;
    [SerializeField]
    int m_XWeight = 2;
    [SerializeField]
    int m_StartY = 31;
    [SerializeField]
    int m_YWeight = 1;

    [SerializeField]
    int m_TreeCount = 10;

    [SerializeField]
    int m_RockCount = 10;


    public void GenerateRockTree()
    {
        for (int i = 0; i < m_TreeCount; i++)
        {
            // The int overload of Random.Range excludes m_EndIndex; with the defaults that leaves
            // 720 IDs, 24 rows of 30. IDs are drawn independently, so two objects can share a
            // cell.
            int mapId = Random.Range(m_StartIndex, m_EndIndex);
            // An ID in column 29 is rejected by drawing again, so about one draw in 30 repeats.
            while (IsInvalidMapID(mapId))
            {
                mapId = Random.Range(m_StartIndex, m_EndIndex);
            }

            int height = 0;
            int width = 0;
            int ranNum = Random.Range(0, 3);
            
            CalculateMapIdToPos(mapId, out height, out width);
            
            GameObject tree = null;

            if (ranNum == 0)
            {
                tree = GameObject.Instantiate(m_Tree1) as GameObject;
            }
            else if (ranNum == 1)
            {
                tree = GameObject.Instantiate(m_Tree2) as GameObject;
            }
            else 
            {
                tree = GameObject.Instantiate(m_Tree3) as GameObject;
            }

            tree.transform.parent = transform;
            // Adding the loop index as a suffix keeps names distinct among the trees and among the
            // rocks.
            tree.transform.name = tree.transform.name.Replace("(Clone)", string.Empty) + "_" + i;
            // z is height + 1, so objects further up sit further back.
            tree.transform.localPosition = new Vector3(width, height, height + 1);
        }


        for (int i = 0; i < m_RockCount; i++)
        {
            int mapId = Random.Range(m_StartIndex, m_EndIndex);
            while (IsInvalidMapID(mapId))
            {
                mapId = Random.Range(m_StartIndex, m_EndIndex);
            }

            int height = 0;
            int width = 0;

            CalculateMapIdToPos(mapId, out height, out width);

            GameObject tree = GameObject.Instantiate(m_Rock) as GameObject;
            tree.transform.parent = transform;

            tree.transform.name = tree.transform.name.Replace("(Clone)", string.Empty) + "_" + i;
            tree.transform.localPosition = new Vector3(width, height, height + 1);
        }
    }


    private bool IsInvalidMapID(int mapId)
    {
        int startId = mapId - m_StartIndex;

        int remainder = startId % 30;

        return remainder == 29;
    }

    /// <summary>
    /// Each column step moves (+XWeight, -YWeight) and each row step moves (+XWeight, +YWeight).
    /// Example with defaults: 991 gives startId 31, column 1 and row 1, so width = 2 + 2 + 4 = 8
    /// and height = -1 + 1 + 31 = 31.
    /// </summary>
    private void CalculateMapIdToPos(int mapId, out int height, out int width)
    {
        int startId = mapId - m_StartIndex;
        int column = startId % 30;
        int row = startId / 30;

        width = column * m_XWeight + row * m_XWeight + m_StartX;

        height = column * m_YWeight * -1 + row * m_YWeight + m_StartY;
    }

    /// <summary>
    /// Runs CalculateMapIdToPos on IDs 960 and 991 and logs Success or Failed for each comparison
    /// against fixed values.
    /// </summary>
    private void Test()
    {
        int height = 0, width = 0;

        CalculateMapIdToPos(960, out height, out width);
        if (height == 4 && width == 31)
        {
            Debug.Log("Success");
        }
        else
        {
            Debug.Log("Failed");
        }

        CalculateMapIdToPos(991, out height, out width);
        if (height == 8 && width == 31)
        {
            Debug.Log("Success");
        }
        else
        {
            Debug.Log("Failed");
        }
    }
}
