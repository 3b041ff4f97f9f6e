/*
 * Builds a test map at start. Over a column-by-row grid it computes diamond-layout positions for
 * the cells one step in from the edges. One second later it instantiates a copy of m_Bg at each of
 * those cells, parented under m_MapDirectory. Awake publishes the instance through sInstance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tester : MonoBehaviour
{
	public static Tester sInstance;


	public int m_MapColumn;
	public int m_MapRow;
	public Vector2[] m_MapPoint;

	GameObject[] m_BgList;
	public GameObject m_Bg;
	public GameObject m_MapDirectory;

	void Awake ()
	{
		sInstance = this;
	}

	void Start ()
	{
		Application.targetFrameRate = 30;

		m_MapPoint = new Vector2[m_MapColumn*m_MapRow];
		m_BgList = new GameObject[m_MapColumn*m_MapRow];
		MapPointCreate ();
	}

	void Update ()
	{
	}


	public void MapPointCreate ()
	{
		for (int i = 0; i < m_MapColumn; i++) {
			for (int j = 0; j < m_MapRow; j++) {

				// Only cells in the second or second-to-last column or row get a point. With a 5x5
				// grid, the cells with i or j equal to 1 or 3 form a square ring. Other m_MapPoint
				// entries stay at zero.
				if(i==1
					||j==1
					||i==(m_MapColumn-2)
					||j==(m_MapRow-2)) {
					// Turns grid coordinates into a diamond layout. Cell (1,3) gives x = 4·√3/2 ≈
					// 3.46 and y = (1−3)·0.5 = −1.
					float x = (i + j) * Mathf.Sqrt (3.0f) / 2.0f;
					float y = (i - j) * (0.5f);
					// Index j + i*m_MapRow flattens the grid. Test2 uses the same formula to read
					// the point back.
					m_MapPoint [j + i * m_MapRow] = new Vector2 (x, y);
					StartCoroutine (Test2 (i, j));
				} 

			}
		}
	}


	public static void CharaRandomWake ()
	{
	}

	IEnumerator Test2 (int i, int j)
	{

		yield return new WaitForSeconds (1.0f);
		m_BgList [j + i * m_MapRow] = Instantiate (m_Bg) as GameObject;
		m_BgList [j + i * m_MapRow].transform.localPosition = new Vector3 (m_MapPoint [j + i * m_MapRow].x, m_MapPoint [j + i * m_MapRow].y, 0.0f);
		m_BgList [j + i * m_MapRow].transform.parent = m_MapDirectory.transform;
		m_BgList [j + i * m_MapRow].transform.name = "MapChip" + ((int)(j + i * m_MapRow));
	}
}
