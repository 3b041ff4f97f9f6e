using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Map controller
/// </summary>
public class MapController : MonoBehaviour
{
    // Class
    public enum AREA
    {
        NONE = 0,

        COMPLETE,

        ANOTHER,

        /// <summary>
        /// GetArea maps id ranges onto these three: rows 0–11 give SEA_SIDE, rows 12–28 RIVER_SIDE
        /// and rows 29–56 UPPER, while any id outside 0..1709 gives ANOTHER.
        /// </summary>
        SEA_SIDE,
        RIVER_SIDE,
        UPPER,

        NUM,
    }

    /// <summary>
    /// Keys used by GetNeighborEmptyMapId and GetDirection: RIGHT_UP is id+30 (next row),
    /// RIGHT_DOWN is id+1 (next column), LEFT_DOWN is id-30 and LEFT_UP is id-1.
    /// </summary>
    public enum MAP_DIRECTION
    {
        NONE = 0,

        LEFT_UP,
        LEFT_DOWN,
        RIGHT_UP,
        RIGHT_DOWN
    }

    /// <summary>
    /// Cell id is column + row * 30, so ids run from 0 to 1709; for example row 4, column 10 is id
    /// 130.
    /// </summary>
    public const int m_MaxMapColumn = 30;
    public const int m_MaxMapRow = 57;

    /// <summary>
    /// Row boundaries for the area openers: rows 0–11 are the first level, rows 12–14 hold the
    /// bridge cells, rows 15–28 are the second level, and the cliff top starts at row 29, with its
    /// openable rows beginning at 32.
    /// </summary>
    private const int HEIGHT_TO_RIVER = 12;
    private const int HEIGHT_TO_OTHER_SIDE = 15;
    private const int HEIGHT_TO_PRECIPICE = 29;
    private const int HEIGHT_ON_PRECIPICE = 32;

    /// <summary>
    /// Column indices of the two-cell catwalk strip in rows 0–11 and 15–28; the bridge cells
    /// written by OpenArea4 use the same two columns.
    /// </summary>
    private const int CATWALK_LEFT = 14;
    private const int CATWALK_RIGHT = 15;

    /// <summary>
    /// Columns 10..20 form the centre strip; OpenArea0, 2 and 9 grow leftwards from column 9 and
    /// OpenArea1, 3 and 10 rightwards from column 21, two columns per phase.
    /// </summary>
    private const int EXTEND_BORDER_LEFT = 9;
    private const int EXTEND_BORDER_RIGHT = 21;

    private const int OPEN_PANEL_NUM = 2;

    /// <summary>
    /// Cell id 764 is row 25, column 14; OpenArea4 leaves it out when it lays the catwalk on the
    /// second level.
    /// </summary>
    private const int ROCKSTAR_POSITION = 764;

    /// <summary>
    /// Equals int.MinValue and is written to the ObjectId of cleared cells. Placement ids come from
    /// Random.Range(-2147483647, 2147483647), whose lower bound is one above this value, so a
    /// placed object never receives it.
    /// </summary>
    public const int CLEAR_OBJ_ID = -2147483648;

    // Variables
    public static MapController sInstance;
    /// <summary>
    /// Its transform position is added to every cell point in MapPointCreate, so moving it shifts
    /// the stored points; the world-to-grid conversions below do not read it and match the stored
    /// points only while it sits at the origin.
    /// </summary>
    public GameObject m_GameObj;
    /// <summary>
    /// Static and shared by every instance; the slots stay null until MapPointCreate fills them, so
    /// every static query below needs Awake to have run first.
    /// </summary>
    public static MapGridController[] m_MapGrid = new MapGridController[m_MaxMapColumn * m_MaxMapRow];

    /// <summary>
    /// Null until SetEmptyMapId first runs, and GetEmptyMapId hands it out as is, so a caller may
    /// receive null before that.
    /// </summary>
    public static List<int> m_EmptyMapId;

    /// <summary>
    /// Each entry receives ResetExtendField in SetExtendView and is asked HasAllExtended in
    /// GetLvOfExtendedField and HasExtendedArea.
    /// </summary>
    public ExtendFieldManager[] m_KanbanList;
    public GameObject m_CompleteBridge;
    /// <summary>
    /// SetObjectType asks this for HasOpenedBridge, and m_BrokenStaircase for HasOpenedStaircase,
    /// to decide which default ground layers to restore when a cell is cleared.
    /// </summary>
    public ExtendFieldManager m_BrokenBridge;
    public GameObject m_CompleteStaircase;
    public ExtendFieldManager m_BrokenStaircase;

    public GameObject m_OverBridgeField;

    public GameObject LoadingCloud;
    Vector3 m_BushLineLeftDefPos = new Vector3(-13,5     ,0);
    Vector3 m_BushLineRightDefPos = new Vector3(-13 - 16.4f, 5 + 8.3f, 8);

    const float adjustEps = 0.15f;
    /// <summary>
    /// GetAdjustGrid probes the position shifted 0.15 units left, right, and back and forth along
    /// (0, 0.15, 0.15), so it finds every cell that a point close to a border touches.
    /// </summary>
    static readonly Vector3[] adjustOffsets =
    {
        new Vector3(-adjustEps,0,0),
        new Vector3(0,-adjustEps,-adjustEps),
        new Vector3(adjustEps,0,0),
        new Vector3(0,adjustEps,adjustEps)
    };

    [SerializeField]
    private GameObject slopePrefab;

    private bool complete;
    public static float progress = 0f;
    public static int loadCont = 0;
    public static AREA area = AREA.SEA_SIDE;
    public static bool editorFlag = true;

    // Awake is called when the script instance is being loaded.
    void Awake()
    {
        // Assigned before MapPointCreate so the static helpers that go through sInstance work once
        // this component has woken; if several instances wake, the last one assigned is used.
        sInstance = this;

        // MapControl作成&マップIdもふる.
        MapPointCreate();
    }

    /// <summary>
    /// Creates every cell row by row with object and tile type -1 and places it on an isometric
    /// layout: a row or column step moves 2 units in x, a row step adds 1 in y and a column step
    /// subtracts 1. With m_GameObj at the origin, row 0 column 0 lands at (-60, 0), row 1 column 0
    /// at (-58, 1) and row 0 column 1 at (-58, -1).
    /// </summary>
    public void MapPointCreate()
    {
        // マップ設定
        for (int i = 0; i < m_MaxMapRow; i++)
        {
            for (int j = 0; j < m_MaxMapColumn; j++)
            {
                int GridId = j + i * m_MaxMapColumn;

                m_MapGrid[GridId] = new MapGridController();
                m_MapGrid[GridId].m_MapId = GridId;
                m_MapGrid[GridId].m_ObjectType = -1;
                m_MapGrid[GridId].m_TileType = -1;

                // m_MaxMapColumn / 2 is integer division and gives 15, so the constant shift is 60
                // units.
                float xpos = (i + j) * 2 - Mathf.Floor(m_MaxMapColumn / 2) * 4;
                float ypos = i - j;

                m_MapGrid[GridId].m_MapPoint = new Vector3(xpos + m_GameObj.transform.position.x, ypos + m_GameObj.transform.position.y, 0);
                // The walk point sits 2 units left of the cell point; the -64 origin in
                // Position2NearMapId maps this walk point back to its own cell.
                m_MapGrid[GridId].m_CharaWalkPoint = new Vector3(xpos + m_GameObj.transform.position.x - 2, ypos + m_GameObj.transform.position.y, 0);
            }
        }
    }

    /// <summary>
    /// Serialises every cell whose object type is not FIELD as "id:type" joined by commas, then
    /// trims the trailing comma; cells 3 and 7 holding types A and B give "3:A,7:B". When every
    /// cell is FIELD it returns null rather than an empty string.
    /// </summary>
    public static string GetMapItemParamsToString()
    {
        string returnVal = string.Empty;

        for( int i = 0; i < m_MapGrid.Length; ++i )
        {
            if( m_MapGrid[i].m_ObjectType == (int)ItemList.FIELD )
            {
                continue;
            }

            returnVal += i + ":" + m_MapGrid[i].m_ObjectType + ",";
        }

        if( returnVal.Length > 0 )
        {
            return returnVal.Substring( 0, returnVal.Length - 1 );
        }

        return null;
    }

    /// <summary>
    /// 置けない場所
    /// </summary>
    public static void SetNotGrid()
    {
        for (int i = 0; i < m_MaxMapRow; i++)
        {
            // (i + 1) * 30 - 1 is the last column of row i, giving ids 29, 59, ... up to 1709.
            int id = (i + 1) * m_MaxMapColumn - 1;
            m_MapGrid[id].m_ObjectType = (int)ItemList.OBJZ;
            m_MapGrid[id].m_TileType = (int)ItemList.TILENONE;
        }
        for (int j = 0; j < m_MaxMapColumn; j++)
        {
            // Blocks the whole last row, ids 1680..1709; cell 1709 is written by both loops with
            // the same values.
            int id = (m_MaxMapRow-1) * m_MaxMapColumn + j;
            m_MapGrid[id].m_ObjectType = (int)ItemList.OBJZ;
            m_MapGrid[id].m_TileType = (int)ItemList.TILENONE;
        }
    }

    /// <summary>
    /// 拡張地域リセット
    /// </summary>
    public static void SetExtendView()
    {
        //! Debug: 解放地域を復活させるか非表示のまま配置するか分からないため、行は全部復活させるようにしました
        for (int i = 0; i < sInstance.m_KanbanList.Length; i++)
        {
            // Every kanban field, then the broken bridge and staircase, must be assigned on
            // sInstance, because each receives a method call here.
            sInstance.m_KanbanList[i].ResetExtendField();
        }

        sInstance.m_BrokenBridge   .ResetExtendField();
        sInstance.m_BrokenStaircase.ResetExtendField();
    }

    /// <summary>
    /// Default Map settings
    /// </summary>
    public static void SetUpDefaultMap()
    {
        // -- Catwalk (upper left) : side river --
        for (int i = 0; i < HEIGHT_TO_RIVER; i++)
        {
            for (int j = 0; j < m_MaxMapColumn; j++)
            {
                int id = GetMapId(i, j);

                // Columns 14 and 15 are set to catwalk first; they also fall in 10..20, so the
                // next test only flags them extended and the catwalk type stays. The other cells
                // in 10..20 are only flagged and keep whatever object and tile types they already
                // hold, while columns 0–9 and 21–29 are overwritten with OBJ.
                if(j == CATWALK_LEFT || j == CATWALK_RIGHT)
                {
                    m_MapGrid[id].m_ObjectType = (int)ItemList.OBJ_CATWALK;
                    m_MapGrid[id].m_TileType = (int)ItemList.TILENONE;
                }
                if (9 < j && j < EXTEND_BORDER_RIGHT)
                {
                    m_MapGrid[id].m_IsExtended = true;
                }
                else
                {
                    m_MapGrid[id].m_ObjectType = (int)ItemList.OBJ;
                    m_MapGrid[id].m_TileType = (int)ItemList.TILENONE;
                }
            }
        }
        // Other tiles : Water (blue) --
        for (int i = HEIGHT_TO_RIVER; i < m_MaxMapRow; i++)
        {
            for (int j = 0; j < m_MaxMapColumn; j++)
            {
                int id = GetMapId(i, j);
                // Everything from row 12 down returns to OBJ with no tile; m_IsExtended is not
                // written here, so cells flagged earlier keep their flag.
                m_MapGrid[id].m_ObjectType = (int)ItemList.OBJ;
                m_MapGrid[id].m_TileType = (int)ItemList.TILENONE;
            }
        }

        // Rows 4–6 at columns 10–13 (ids 130–133, 160–163, 190–193) get BROKENBRIDGECUTES with no
        // tile, inside the centre strip that the loop above flagged extended.
        m_MapGrid[GetMapId(4, 10)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(4, 11)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(4, 12)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(4, 13)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(5, 10)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(5, 11)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(5, 12)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(5, 13)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(6, 10)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(6, 11)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(6, 12)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(6, 13)].m_ObjectType = (int)ItemList.BROKENBRIDGECUTES;
        m_MapGrid[GetMapId(4, 10)].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[GetMapId(4, 11)].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[GetMapId(4, 12)].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[GetMapId(4, 13)].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[GetMapId(5, 10)].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[GetMapId(5, 11)].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[GetMapId(5, 12)].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[GetMapId(5, 13)].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[GetMapId(6, 10)].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[GetMapId(6, 11)].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[GetMapId(6, 12)].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[GetMapId(6, 13)].m_TileType = (int)ItemList.TILENONE;

        // SetNotGrid runs after the fills so the blocked last column and last row override the OBJ
        // written above; the extend views are reset last.
        SetNotGrid();
        SetExtendView();
    }

    // Check each Object (extend tile)
    private void OpenAreaCheck(int mapId)
    {
        // Unlocks one cell: the flag is set whatever the cell holds, OBJ becomes an empty FIELD
        // cell with a FIELD tile, and cells holding scene objects keep their type but get the
        // matching object's MeshCollider enabled. Any other type, FIELD included, only receives
        // the flag, so a second call on an opened cell changes nothing further.
        int id = m_MapGrid[mapId].m_ObjectType;

        m_MapGrid[mapId].m_IsExtended = true;

        if (id == (int)ItemList.OBJ)
        {
            m_MapGrid[mapId].m_ObjectType = (int)ItemList.FIELD;
            m_MapGrid[mapId].m_TileType = (int)ItemList.FIELD;
        }
        else if (id == (int)ItemList.ROCK)
        {
            // Scans the rock container's children for the ObjectManager whose m_MapId matches and
            // stops at the first match; if none matches, only the flag changes.
            foreach (Transform number in GameController.sInstance.m_RockBox.transform)
            {
                ObjectManager rockCtrl2 = number.GetComponent<ObjectManager>();
                if (rockCtrl2 != null && rockCtrl2.m_MapId == mapId)
                {
                    number.GetComponent<MeshCollider>().enabled = true;
                    break;
                }
            }
        }
        else if (id == (int)ItemList.TREE1 || id == (int)ItemList.TREE2 || id == (int)ItemList.TREE3)
        {
            foreach (Transform number in GameController.sInstance.m_TreeBox.transform)
            {
                ObjectManager rockCtrl2 = number.GetComponent<ObjectManager>();
                if (rockCtrl2 != null && rockCtrl2.m_MapId == mapId)
                {
                    number.GetComponent<MeshCollider>().enabled = true;
                    break;
                }
            }
        }
        else if (id == (int)ItemList.FLOWERPINK)
        {
            // Pink flowers are searched among the children of m_Game, and only a flower that is
            // found also turns the cell's tile into FIELD.
            foreach (Transform number in GameController.sInstance.m_Game.transform)
            {
                ObjectManager rockCtrl2 = number.GetComponent<ObjectManager>();
                if (rockCtrl2 != null && rockCtrl2.m_MapId == mapId)
                {
                    number.GetComponent<MeshCollider>().enabled = true;
                    m_MapGrid[mapId].m_TileType = (int)ItemList.FIELD;
                    break;
                }
            }
        }
        else if (id == (int)ItemList.ROCKSTAR)
        {
            foreach (Transform number in GameController.sInstance.m_StarRockBox.transform)
            {
                ObjectManager rockCtrl2 = number.GetComponent<ObjectManager>();
                if (rockCtrl2 != null && rockCtrl2.m_MapId == mapId)
                {
                    number.GetComponent<MeshCollider>().enabled = true;
                    break;
                }
            }
        }
        else if (id == (int)ItemList.GODDESSSTATUES)
        {
            // The statue is looked up by name under the object called "Game"; its collider and
            // RockStarGenerator are enabled and its tile set to FIELD only when its m_MapId equals
            // this cell.
            Transform number = GameObject.Find("Game").transform.Find("GODDESSSTATUES");

            if (number != null)
            {
                ObjectManager rockCtrl2 = number.GetComponent<ObjectManager>();
                if (rockCtrl2 != null && rockCtrl2.m_MapId == mapId)
                {
                    number.GetComponent<MeshCollider>().enabled = true;
                    number.GetComponent<RockStarGenerator>().enabled = true;
                    m_MapGrid[mapId].m_TileType = (int)ItemList.FIELD;
                }
            }
        }
        else if (id == (int)ItemList.SLOPE)
        {
            // Enables the Slope component of the object named "SLOPE" when it exists; a FIELD tile
            // on the slope cell is cleared to TILENONE, so IsSpaced refuses tiles there.
            Transform number = GameObject.Find("Game").transform.Find("SLOPE");

            if (number != null)
            {
                number.GetComponent<Slope>().enabled = true;
            }
            if (m_MapGrid[mapId].m_TileType == (int)ItemList.FIELD)
            {
                m_MapGrid[mapId].m_TileType = (int)ItemList.TILENONE;
            }
        }
    }

    // Open Areas
    public static void OpenArea0(int phase)
    {
        // Opens 2 * phase columns leftwards from column 9 in rows 0–11: phase 1 gives maxWidth 7
        // and opens columns 9 and 8, phase 3 gives maxWidth 3 and opens columns 9..4. Columns from
        // earlier phases are revisited on each call, phase 0 opens nothing, and phase 5 already
        // reaches column 0.
        int maxWidth = EXTEND_BORDER_LEFT - (phase * 2);

        for (int i = 0; i < HEIGHT_TO_RIVER; i++)
        {
            for (int j = EXTEND_BORDER_LEFT; maxWidth < j; j--)
            {
                sInstance.OpenAreaCheck(GetMapId(i, j));
            }
        }
    }

    public static void OpenArea1(int phase)
    {
        // Mirror of OpenArea0 towards higher columns: phase 1 gives maxWidth 23 and opens columns
        // 21 and 22, phase 4 opens columns 21..28 and leaves the blocked last column alone.
        int maxWidth = EXTEND_BORDER_RIGHT + (phase * 2);

        for (int i = 0; i < HEIGHT_TO_RIVER; i++)
        {
            for (int j = EXTEND_BORDER_RIGHT; j < maxWidth; j++)
            {
                sInstance.OpenAreaCheck(GetMapId(i, j));
            }
        }
    }

    public static void OpenArea2(int phase)
    {
        // Same left-hand columns as OpenArea0, but over rows 15–28, the second level.
        int maxWidth = EXTEND_BORDER_LEFT - (phase * 2);

        for (int i = HEIGHT_TO_OTHER_SIDE; i < HEIGHT_TO_PRECIPICE; i++)
        {
            for (int j = EXTEND_BORDER_LEFT; maxWidth < j; j--)
            {
                sInstance.OpenAreaCheck(GetMapId(i, j));
            }
        }
    }

    public static void OpenArea3(int phase)
    {
        // Same right-hand columns as OpenArea1, but over rows 15–28, the second level.
        int maxWidth = EXTEND_BORDER_RIGHT + (phase * 2);

        for (int i = HEIGHT_TO_OTHER_SIDE; i < HEIGHT_TO_PRECIPICE; i++)
        {
            for (int j = EXTEND_BORDER_RIGHT; j < maxWidth; j++)
            {
                sInstance.OpenAreaCheck(GetMapId(i, j));
            }
        }
    }

    /// <summary>
    /// Opens the centre of the second level (rows 15–28, columns 10–20), then lays the three-row
    /// bridge in rows 12–14 at the catwalk columns and runs the catwalk through the middle of the
    /// second level.
    /// </summary>
    public static void OpenArea4()
    {
        for (int i = HEIGHT_TO_OTHER_SIDE; i < HEIGHT_TO_PRECIPICE; i++)
        {
            for (int j = 10; j < EXTEND_BORDER_RIGHT; j++)
            {
                sInstance.OpenAreaCheck(GetMapId(i, j));
            }
        }

        // Open Bridge

        m_MapGrid[374].m_ObjectType = (int)ItemList.OBJ_BRIDGE;
        // Ids 374/375, 404/405 and 434/435 are rows 12, 13 and 14 at columns 14 and 15; ObjectId 0
        // marks the column-14 half and 1 the column-15 half, and IsThroughObject lets an edge
        // between two bridge cells pass only when their ObjectIds differ.
        m_MapGrid[374].m_TileType   = (int)ItemList.TILENONE           ;
        m_MapGrid[374].m_ObjectId   = 0;
        m_MapGrid[374].m_IsExtended = true;

        m_MapGrid[375].m_ObjectType = (int)ItemList.OBJ_BRIDGE;
        m_MapGrid[375].m_TileType   = (int)ItemList.TILENONE           ;
        m_MapGrid[375].m_ObjectId   = 1;
        m_MapGrid[375].m_IsExtended = true;

        m_MapGrid[404].m_ObjectType = (int)ItemList.OBJ_BRIDGE;
        m_MapGrid[404].m_TileType   = (int)ItemList.TILENONE           ;
        m_MapGrid[404].m_ObjectId   = 0;
        m_MapGrid[404].m_IsExtended = true;

        m_MapGrid[405].m_ObjectType = (int)ItemList.OBJ_BRIDGE;
        m_MapGrid[405].m_TileType   = (int)ItemList.TILENONE           ;
        m_MapGrid[405].m_ObjectId   = 1;
        m_MapGrid[405].m_IsExtended = true;

        m_MapGrid[434].m_ObjectType = (int)ItemList.OBJ_BRIDGE;
        m_MapGrid[434].m_TileType   = (int)ItemList.TILENONE           ;
        m_MapGrid[434].m_ObjectId   = 0;
        m_MapGrid[434].m_IsExtended = true;

        m_MapGrid[435].m_ObjectType = (int)ItemList.OBJ_BRIDGE;
        m_MapGrid[435].m_TileType   = (int)ItemList.TILENONE           ;
        m_MapGrid[435].m_ObjectId   = 1;
        m_MapGrid[435].m_IsExtended = true;
        
        // Open catwalk (sea side)
        for (int i = HEIGHT_TO_OTHER_SIDE; i < HEIGHT_TO_PRECIPICE; i++)
        {
            // Rows 15–28 at columns 14 and 15 become catwalk with no tile, overwriting what
            // OpenAreaCheck made of them just above, except id 764, which keeps its contents.
            for (int j = CATWALK_LEFT ; j < CATWALK_RIGHT + 1; j++)
            {
                int mapId = GetMapId(i, j);
                if(mapId == ROCKSTAR_POSITION)
                {
                    continue;
                }

                m_MapGrid[mapId].m_ObjectType = (int)ItemList.OBJ_CATWALK;
                m_MapGrid[mapId].m_TileType = (int)ItemList.TILENONE;
                
            }
        }

    }

    /// <summary>
    /// 一段目の崖に置いてある物を消去
    /// </summary>
    public static void InitCliffTop() {
        // Clears rows 29–55 at every column to OBJ with no tile and not extended, including column
        // 29 that SetNotGrid blocked; row 56 keeps its blocked state. PlantCliffTop and SetSlope
        // write inside this band, so calling this after them would erase their cells.
        for (int i = HEIGHT_TO_PRECIPICE; i < m_MaxMapRow-1; ++i) {
            for (int j = 0; j < m_MaxMapColumn; ++j) {
                int m = GetMapId(i, j);
                m_MapGrid[m].m_ObjectType = (int)ItemList.OBJ;
                m_MapGrid[m].m_TileType = (int)ItemList.TILENONE;
                m_MapGrid[m].m_IsExtended = false;
            }
        }
    }

    /// <summary>
    /// 一段目の崖にデフォルトの木と石を置く
    /// </summary>
    public static void PlantCliffTop() {
        // For each prefab in the item list, its name picks an item type and a fixed list of cell
        // ids; a name outside the five cases leaves the list empty and writes nothing. All listed
        // ids lie between 961 and 1677, rows 32–55, inside the band InitCliffTop clears.
        var gameObjList = GameController.sInstance.GetItemPrefabList();
        foreach (var pair in gameObjList)
        {
            var itemPrefab = pair.Value;
            int objType = 0;
            var mapids = new List<int>();
            switch (itemPrefab.transform.name)
            {
                case "ROCK":
                    objType = (int)ItemList.ROCK;
                    mapids.AddRange(new[] { 963, 969, 991, 994, 1025, 1088, 1116,                    1171, 1179,                    1266, 1299,                                           1353, 1380                                                , 1384, 1387,                         1471, 1503, 1506,                    1530, 1534,         1562,         1599, 1625,               1651,1658,
                                            1009, 1032,         1124,        1187, 1190, 1211,                    1271,        1309,        1362, 1395,        1399,        1451,                1458,               1513,        1575,        1632, 1637,
                                            980, 986, 1014, 1048, 1102, 1135, 1138, 1164, 1227, 1281, 1314, 1348, 1376, 1402, 1434, 1438, 1496, 1522, 1527, 1554, 1585, 1588, 1641, 1644, 1677});
                    break;
                case "TREE1":
                    objType = (int)ItemList.TREE1;
                    mapids.AddRange(new[] { 984, 999, 1011, 1018, 1038, 1055, 1104, 1108,    1165,                     1204, 1206,                                                                                            1389, 1391,        1397,                                 1436,                                                            1459, 1462,                       1528, 1551,        1569, 1572,              1610,        1634, 1636,        1650,              1661,        1671, 1676});
                    break;
                case "TREE2":
                    objType = (int)ItemList.TREE2;
                    mapids.AddRange(new[] { 961, 972,        993, 995,        1016,        1027,               1061, 1110,                            1143, 1156,       1160,       1192,       1197,                     1249, 1310,                                 1378,       1382, 1385,              1404,              1424,                               1507,       1524,       1535,        1548,        1556,                             1617,       1652 });
                    break;
                case "TREE3":
                    objType = (int)ItemList.TREE3;
                    mapids.AddRange(new[] { 1072,        1082,        1094,               1117,              1149,                            1209,                                             1231,        1245,        1254, 1258,                     1272,       1335,         1350, 1357,        1372,                               1470,               1473, 1482,        1509,              1515,                                      1561,                                             1595,                             1614,        1657 });
                    break;
                case "FLOWERPINK":
                    objType = (int)ItemList.FLOWERPINK;
                    mapids.AddRange(new[] { 1004, 1033, 1035, 1064 });
                    break;
            }

            // Tile types stay as they are and the cells are marked not extended, so a later
            // OpenAreaCheck on them enables the matching object's collider instead of turning them
            // into FIELD.
            for (int i = 0; i < mapids.Count; ++i) {
                var m = m_MapGrid[mapids[i]];
                m.m_ObjectType = objType;
                m.m_IsExtended = false;
            }
        }
    }

    public static void SetGoddessStatues()
    {
        // The statue type is written at GameController.GODDESSSTATUES_MAP_ID only when the prefab
        // returned for that name carries the same name, and the cell stays not extended until an
        // opener reaches it.
        var prefab = GameController.sInstance.GetItemPrefab("GODDESSSTATUES");
        if (prefab.transform.name == "GODDESSSTATUES")
        {
            var m = m_MapGrid[GameController.GODDESSSTATUES_MAP_ID];
            m.m_ObjectType = (int)ItemList.GODDESSSTATUES;
            m.m_TileType = (int)ItemList.TILENONE;
            m.m_IsExtended = false;
        }
    }

    public static void SetSlope()
    {
        // The private GetMapId takes the row first, so this is row 30, column 15, id 915, between
        // the cliff edge at row 29 and the first openable cliff row 32.
        int id = GetMapId(m_MaxMapColumn, EXTEND_BORDER_LEFT+6);
        m_MapGrid[id].m_ObjectType = (int)ItemList.SLOPE;
        m_MapGrid[id].m_TileType = (int)ItemList.TILENONE;
        m_MapGrid[id].m_IsExtended = false;
    }

    public static void OpenArea5()
    {
        // Opens the cliff-top centre, rows 32–55 at columns 10–20; row 56 stays blocked.
        for (int i = HEIGHT_ON_PRECIPICE; i < m_MaxMapRow - 1; i++)
        {
            for (int j = 10; j < EXTEND_BORDER_RIGHT; j++)
            {
                sInstance.OpenAreaCheck(GetMapId(i, j));
            }
        }

        {
            // The slope cell (id 915, row 30) lies outside the loop above, so it is handled on its
            // own: its type is set again, it is marked extended, and OpenAreaCheck enables the
            // Slope component and turns a FIELD tile into TILENONE.
            int id = GetMapId(m_MaxMapColumn, EXTEND_BORDER_LEFT + 6);
            m_MapGrid[id].m_ObjectType = (int)ItemList.SLOPE;
            if (m_MapGrid[id].m_TileType == (int)ItemList.TILENONE)
            {
                m_MapGrid[id].m_TileType = (int)ItemList.TILENONE;
            }
            m_MapGrid[id].m_IsExtended = true;
            sInstance.OpenAreaCheck(id);

        }
    }

    public static void OpenArea9(int phase)
    {
        // Same left-hand columns as OpenArea0, over the cliff-top rows 32–55.
        int maxWidth = EXTEND_BORDER_LEFT - (phase * 2);

        for (int i = HEIGHT_ON_PRECIPICE; i < m_MaxMapRow - 1; i++)
        {
            for (int j = EXTEND_BORDER_LEFT; maxWidth < j; j--)
            {
                sInstance.OpenAreaCheck(GetMapId(i, j));
            }
        }
    }

    public static void OpenArea10(int phase)
    {
        // Same right-hand columns as OpenArea1, over the cliff-top rows 32–55.
        int maxWidth = EXTEND_BORDER_RIGHT + (phase * 2);

        for (int i = HEIGHT_ON_PRECIPICE; i < m_MaxMapRow - 1; i++)
        {
            for (int j = EXTEND_BORDER_RIGHT; j < maxWidth; j++)
            {
                sInstance.OpenAreaCheck(GetMapId(i, j));
            }
        }
    }

    public static void SetEmptyMapId()
    {
        // Rebuilds the list of fully free cells, those whose object and tile are both FIELD, in
        // ascending id order.
        if (m_EmptyMapId == null)
        {
            m_EmptyMapId = new List<int>();
        }

        m_EmptyMapId.Clear();

        // These ten ids (rows 6–9) are left out even when free. They must stay in ascending order,
        // because bushCounter only moves forward as i passes each one; an entry smaller than its
        // predecessor would stop the matching of it and of every later entry.
        int[] jikusenBushHash = { 189, 218, 219, 220, 221, 247, 248, 249, 250, 278 };
        int bushCounter = 0;
        for (int i = 0; i < m_MapGrid.Length; i++)
        {
            if (bushCounter < jikusenBushHash.Length && jikusenBushHash[bushCounter] == i)
            {
                bushCounter++;
                continue;
            }

            if (m_MapGrid[i].m_ObjectType == (int)ItemList.FIELD && m_MapGrid[i].m_TileType == (int)ItemList.FIELD)
                m_EmptyMapId.Add(m_MapGrid[i].m_MapId);
        }
    }

    public static List<int> GetEmptyMapId()
    {
        // Returns the shared list itself, so a caller that edits it changes what later callers
        // see, and the next SetEmptyMapId clears it under them.
        return m_EmptyMapId;
    }

    /// <summary>
    /// Tileが貼ってあるマスを取得
    /// </summary>
    /// <param name="mapId">baseのMapId</param>
    /// <returns>自分の周りのマス</returns>
    public static List<int> GetEmptyMapIdForTile(int mapId = -1)
    {
        // The default -1 yields an empty list. Otherwise the four edge neighbours are tested in
        // the order next row, next column, previous row, previous column, and the modulo tests
        // keep +1 and -1 from wrapping into another row: id 59 (row 1, column 29) does not report
        // 60.
        if (mapId == -1)
            return new List<int>();

        List<int> ret = new List<int>();

        if (mapId + m_MaxMapColumn < m_MapGrid.Length && m_MapGrid[mapId + m_MaxMapColumn].m_TileType == (int)ItemList.FIELD)
        {
            ret.Add(mapId + m_MaxMapColumn);
        }

        if ((mapId + 1) % m_MaxMapColumn != 0 && m_MapGrid[mapId + 1].m_TileType == (int)ItemList.FIELD)
        {
            ret.Add(mapId + 1);
        }

        if (0 < mapId - m_MaxMapColumn && m_MapGrid[mapId - m_MaxMapColumn].m_TileType == (int)ItemList.FIELD)
        {
            ret.Add(mapId - m_MaxMapColumn);
        }

        if (mapId % m_MaxMapColumn != 0 && m_MapGrid[mapId - 1].m_TileType == (int)ItemList.FIELD)
        {
            ret.Add(mapId - 1);
        }

        return ret;
    }

    /// <summary>
    /// デコパーツが置いてあるマスを取得
    /// </summary>
    /// <param name="mapId">baseのMapId</param>
    /// <returns>自分の周りのマス</returns>
    public static List<int> GetEmptyMapIdForDecoparts(int mapId = -1)
    {
        // Same neighbour walk as GetEmptyMapIdForTile, but a neighbour qualifies when its object
        // type, not its tile type, is FIELD.
        if (mapId == -1)
            return new List<int>();

        List<int> ret = new List<int>();

        if (mapId + m_MaxMapColumn < m_MapGrid.Length && m_MapGrid[mapId + m_MaxMapColumn].m_ObjectType == (int)ItemList.FIELD)
        {
            ret.Add(mapId + m_MaxMapColumn);
        }

        if ((mapId + 1) % m_MaxMapColumn != 0 && m_MapGrid[mapId + 1].m_ObjectType == (int)ItemList.FIELD)
        {
            ret.Add(mapId + 1);
        }

        if (0 < mapId - m_MaxMapColumn && m_MapGrid[mapId - m_MaxMapColumn].m_ObjectType == (int)ItemList.FIELD)
        {
            ret.Add(mapId - m_MaxMapColumn);
        }

        if (mapId % m_MaxMapColumn != 0 && m_MapGrid[mapId - 1].m_ObjectType == (int)ItemList.FIELD)
        {
            ret.Add(mapId - 1);
        }

        return ret;
    }

    /// <summary>
    /// 指定したTileに連続しているTileの方向を取得
    /// </summary>
    /// <param name="mapId">baseのMapId</param>
    /// <returns>自分の周りのマス</returns>
    public static DIRECTION GetSameMapIdForDecoparts(int mapId, int objectType)
    {
        // Builds a flag set with |=: next row gives RIGHT_UP, next column RIGHT_DOWN, previous row
        // LEFT_DOWN and previous column LEFT_UP. At id 100, if cells 101 and 70 hold objectType
        // the result is RIGHT_DOWN | LEFT_DOWN; with no match it stays NONE. The comparison uses
        // the stored sign, so a negated secondary footprint cell does not match its positive type.
        DIRECTION ret = DIRECTION.NONE;

        if ((mapId + m_MaxMapColumn) < m_MapGrid.Length && m_MapGrid[mapId + m_MaxMapColumn].m_ObjectType == objectType)
        {
            ret |= DIRECTION.RIGHT_UP;
        }

        if ((mapId + 1) % m_MaxMapColumn != 0 && m_MapGrid[mapId + 1].m_ObjectType == objectType)
        {
            ret |= DIRECTION.RIGHT_DOWN;
        }

        if (0 <= mapId - m_MaxMapColumn && m_MapGrid[mapId - m_MaxMapColumn].m_ObjectType == objectType)
        {
            ret |= DIRECTION.LEFT_DOWN;
        }

        if (mapId % m_MaxMapColumn != 0 && m_MapGrid[mapId - 1].m_ObjectType == objectType)
        {
            ret |= DIRECTION.LEFT_UP;
        }

        return ret;
    }

    /// <summary>
    /// 渡された番地の下に指定したアイテムタイプが存在するかチェック
    /// </summary>
    /// <returns></returns>
    public static bool IsSameObjectTypeUnder(int mapId, int objectType)
    {
        // Compares the cell at mapId - 29, one row back and one column forward: mapId 100 (row 3,
        // column 10) checks 71 (row 2, column 11).
        if ((mapId % m_MaxMapColumn) <= m_MaxMapColumn && m_MapGrid[mapId - m_MaxMapColumn + 1].m_ObjectType == objectType)
        {
            return true;
        }

        return false;
    }

    // Get Ids
    public int GetLvOfExtendedField()
    {
        // Counts kanban areas that are fully extended and adds one when the complete bridge object
        // is active, so the result runs from 0 to m_KanbanList.Length + 1; two finished areas and
        // an active bridge give 3.
        int lv = 0;
        for (int i = 0; i < m_KanbanList.Length; ++i)
        {
            if (m_KanbanList[i].HasAllExtended())
            {
                ++lv;
            }
        }

        if( m_CompleteBridge.gameObject.activeSelf )
        {
            ++lv;
        }

        return lv;
    }

    public bool HasExtendedArea(int areaID)
    {
        // areaID indexes m_KanbanList directly, so it must lie in 0..Length-1.
        return m_KanbanList[areaID].HasAllExtended();
    }
    
    /// <summary>
    /// 中心から四方向それぞれに置いたときにオーバーラップしてしまうグリッドIDのオフセットリスト
    /// </summary>
    /// <returns>グリッドIDのオフセットリスト</returns>
    private static int[] _GetGridOffsets()
    {
        // Ordered so that the first size * size entries cover a square whose anchor is its highest
        // column and lowest row: size 1 uses {0}, size 2 adds -1, 29 and 30 (one column back, one
        // row on), size 3 adds five more and size 4 uses all 16. The 16 entries limit size to 4,
        // and the array is built anew on each call.
        int n = m_MaxMapColumn;
        int n2 = n + n;
        int n3 = n + n + n;
        int[] gridIdOffsets = {
            0,
            -1, n - 1, n,
            -2, n - 2, n2 - 2, n2 - 1, n2,
            -3, n - 3, n2 - 3, n3 - 3, n3 - 2, n3 - 1, n3
        };

        return gridIdOffsets;
    }

    /// <summary>
    /// 指定した番地のマップとオーバーラップしてしまうマップに値を設定する
    /// </summary>
    /// <param name="gridId">オブジェクトを置く番地</param>
    /// <param name="size">オブジェクトのサイズ</param>
    /// <param name="objectType">マップ情報</param>
    public static void SetObjectType(int gridId, int size, int objectType, ObjectManager obj, string objName = "", ItemList item = ItemList.NONE, bool isTile = false)
    {
        // With objectType -1 the footprint is cleared; otherwise the anchor cell gridId receives
        // objectType and the other footprint cells receive -objectType, all with one random
        // ObjectId. IsThroughObject later folds the sign with Mathf.Abs and compares ObjectIds to
        // tell cells of one object from a neighbouring object of the same type.
        int[] gridIdOffsets = _GetGridOffsets();

        MapGridController[] gridArray = m_MapGrid;

        bool isRock = false;
        bool isTree = false;
        // A given obj decides isTile from its DecoPartTile component, overriding the argument, and
        // fills objName and item only where the caller left the defaults.
        if (obj != null)
        {
            isTile = obj.GetComponent<DecoPartTile>() != null;
            isRock = obj.GetComponent<RockManager>() != null;
            isTree = obj.GetComponent<ObstacleTreeManager>() != null;

            if (string.IsNullOrEmpty(objName))
            {
                objName = obj.name;
            }

            if (item == ItemList.NONE)
            {
                item = obj.m_Item;
            }
        }

        // size now counts footprint cells, so a size of 3 uses the first 9 offsets.
        size *= size;

        if (objectType == -1)
        {
            for (int i = 0; i < size; ++i)
            {
                int id = gridId + gridIdOffsets[i];

                // Clearing a non-tile object: the cell returns to FIELD with CLEAR_OBJ_ID, one of
                // the tile-based structure names gives the ground back a FIELD tile, and then the
                // default ground types are restored layer by layer.
                if (isTile == false)
                {
                    // objectType = HIROKU //
                    gridArray[id].m_ObjectType = (int)ItemList.FIELD;
                    gridArray[id].m_ObjectId = CLEAR_OBJ_ID;
                    switch (objName)
                    {
                        case "FIELD":
                        case "CHICKENCOOP":
                        case "APIARY":
                        case "COWPASTURE":
                        case "PIGPEN":
                        case "FLOWERBED":
                            gridArray[id].m_TileType = (int)ItemList.FIELD;
                            break;
                    }
                    // Later layers win: the first ground applies whenever it holds this id, the
                    // second only once the bridge is opened and the third only once the staircase
                    // is opened, each overwriting the type set before it.
                    if (MapDefaultTypes.m_FirstGround.ContainsKey(id)) {
                        gridArray[id].m_ObjectType = MapDefaultTypes.m_FirstGround[id];
                    }
                    if (sInstance.m_BrokenBridge.HasOpenedBridge() && MapDefaultTypes.m_SecondGround.ContainsKey(id)) {
                        gridArray[id].m_ObjectType = MapDefaultTypes.m_SecondGround[id];
                    }
                    if (sInstance.m_BrokenStaircase.HasOpenedStaircase() && MapDefaultTypes.m_ThirdGround.ContainsKey(id)) {
                        gridArray[id].m_ObjectType = MapDefaultTypes.m_ThirdGround[id];
                    }

                    // tileType = HIROKU //
                    if (gridArray[id].m_TileType == (int)ItemList.FIELD && MAP_ID.IsSystemGrid(gridArray[id].m_ObjectType))
                    {
                        // A system-grid type restored above cannot keep a FIELD tile, so the tile
                        // returns to TILENONE.
                        gridArray[id].m_TileType = (int)ItemList.TILENONE;
                    }
                }
                else // tile //
                {
                    // Clearing a tile-based piece gives the tile back as FIELD, unless the cell's
                    // object type is a system grid.
                    gridArray[id].m_TileType = (int)ItemList.FIELD;

                    if (MAP_ID.IsSystemGrid(gridArray[id].m_ObjectType))
                    {
                        gridArray[id].m_TileType = (int)ItemList.TILENONE;
                    }
                }

                // For rock and tree objects the tile is restored to FIELD only when item is ROCK
                // or TREE1–3; for any other item the continue skips that write.
                if (isRock || isTree)
                {
                    switch (item)
                    {
                        case ItemList.ROCK:
                        case ItemList.TREE1:
                        case ItemList.TREE2:
                        case ItemList.TREE3:
                            break;
                        default:
                            continue;
                    }
                    gridArray[id].m_TileType = (int)ItemList.FIELD;
                }
            }
        }
        else
        {
            if (isTile == false)
            {
                // Random.Range with int bounds excludes the upper bound, so ids fall in
                // -2147483647..2147483646 and never equal CLEAR_OBJ_ID.
                int id = UnityEngine.Random.Range(-2147483647, 2147483647);
                gridArray[gridId].m_ObjectType = objectType;
                gridArray[gridId].m_ObjectId = id;
                // The tile-based structures remove the FIELD tile under their anchor here and
                // under the other cells in the loop below; the clear branch gives it back.
                switch (objName)
                {
                    case "FLOWERBED":
                    case "FIELD":
                    case "CHICKENCOOP":
                    case "APIARY":
                    case "COWPASTURE":
                    case "PIGPEN":
                        gridArray[gridId].m_TileType = (int)ItemList.TILENONE;
                        break;
                }
                // Rocks and trees take the tile away only from the anchor cell, not from the other
                // footprint cells.
                if (isRock || isTree)
                {
                    switch (objName)
                    {
                        case "ROCK":
                        case "TREE1":
                        case "TREE2":
                        case "TREE3":
                            {
                                gridArray[gridId].m_TileType = (int)ItemList.TILENONE;
                            }
                            break;
                    }
                }
                // Placing destroys any mole standing on the anchor, and the loop below does the
                // same for each further footprint cell.
                RemoveMole(gridId);

                for (int i = 1; i < size; ++i)
                {
                    int id2 = gridId + gridIdOffsets[i];
                    // The negated type marks the non-anchor cells; IsThroughObjectType and
                    // IsThroughObject use Mathf.Abs to fold it back.
                    gridArray[id2].m_ObjectType = -objectType;
                    gridArray[id2].m_ObjectId = id;
                    switch (objName)
                    {
                        case "FIELD":
                        case "CHICKENCOOP":
                        case "APIARY":
                        case "COWPASTURE":
                        case "PIGPEN":
                        case "FLOWERBED":
                            gridArray[id2].m_TileType = (int)ItemList.TILENONE;
                            break;
                    }
                    RemoveMole(id2);
                }
            }
            else
            {
                // A tile-based piece writes only its anchor's tile type; the object type and the
                // other footprint cells are left as they are.
                gridArray[gridId].m_TileType = objectType;
            }
        }
    }

    /// <summary>
    /// 指定した番地に置けるかチェック
    /// </summary>
    /// <param name="gridId">オブジェクトを置く番地</param>
    /// <param name="size">オブジェクトのサイズ</param>
    /// <returns></returns>
    public static bool IsSpaced(int gridId, int size, ObjectManager obj)
    {
        // Checks every footprint cell from _GetGridOffsets for the given size; obj must not be
        // null, since its DecoPartTile decides which rule applies and its name marks the
        // tile-based structures.
        int[] gridIdOffsets = _GetGridOffsets();

        size *= size;
        var grid = MapController.m_MapGrid;

        DecoPartTile dp = obj.GetComponent<DecoPartTile>();
        bool isTile = false;

        switch (obj.name)
        {
            case "FIELD":
            case "CHICKENCOOP":
            case "APIARY":
            case "COWPASTURE":
            case "PIGPEN":
            case "FLOWERBED":
                isTile = true;
                break;
        }

        // Objects without DecoPartTile need object type FIELD on every cell, and the tile-based
        // structures also need a FIELD tile; the first failing cell returns false.
        if (dp == null)
        {
            // デコパーツの時 //
            for (int i = 0; i < size; i++)
            {
                // 置き場に設置かおく //
                if (isTile)
                {
                    if (grid[gridId + gridIdOffsets[i]].m_TileType != (int)ItemList.FIELD)
                    {
                        return false;
                    }
                }
                if (gridId + gridIdOffsets[i] < 0 || grid.Length < gridId + gridIdOffsets[i] || grid[gridId + gridIdOffsets[i]].m_ObjectType != (int)ItemList.FIELD)
                {
                    return false;
                }
            }
        }
        else
        {
            // Pieces with DecoPartTile only need a FIELD tile on each cell; the object type is not
            // checked here.
            for (int i = 0; i < size; i++)
            {
                if (gridId + gridIdOffsets[i] < 0 || grid.Length < gridId + gridIdOffsets[i] || grid[gridId + gridIdOffsets[i]].m_TileType != (int)ItemList.FIELD)
                {
                    return false;
                }
            }
        }

        return true;
    }

    public static bool IsRoadObject(ItemList type)
    {
        return false;
    }

    public static bool IsThroughObjectType(int type)
    {
        // The sign is dropped first so secondary footprint cells are judged like their anchor;
        // FIELD and OBJ_CATWALK are the walkable types.
        type = Mathf.Abs(type);
        if (type == Mathf.Abs((int)ItemList.FIELD)
         || type == Mathf.Abs((int)ItemList.OBJ_CATWALK)
         || IsRoadObject((ItemList)type))
        {
            return true;
        }

        return false;
    }

    public static bool IsThroughObject(MapGridController grid)
    {
        // Single-cell test used for diagonal steps in IsMovable: a cell that is not extended, or a
        // slope, blocks, and otherwise the type decides.
        if(false == grid.m_IsExtended)
        {
            return false;
        }

        if (grid.m_ObjectType == (int)ItemList.SLOPE)
        {
            return false;
        }

        return IsThroughObjectType(grid.m_ObjectType);
    }

    /// <summary>
    /// When both cells beside an edge hold the same type from this set, IsThroughObject sets jump
    /// for that edge.
    /// </summary>
    static HashSet<ItemList> fenceObjectTable = new HashSet<ItemList>
    {
        ItemList.HEDGE,
        ItemList.SMALLHEDGE,
        ItemList.WOODFENCE,
        ItemList.BLACKFENCE,
        ItemList.BROWNFENCE,
        ItemList.REDFENCE,
        ItemList.YELLOWFENCE,
        ItemList.BLUEFENCE,
        ItemList.PINKFENCE,
        ItemList.PURPLEFENCE,
        ItemList.DARKBLUEFENCE,
        ItemList.GREENFENCE,
        ItemList.ORANGEFENCE,
        ItemList.BRICKWALL,
        ItemList.IRONFENCEWHITE,
        ItemList.IRONFENCEBLACK,
        ItemList.IRONFENCEPINK,
        ItemList.BAMBOOFENCE,
        ItemList.LOGFENCE,
        ItemList.BRICKFLOWER,
        ItemList.SUNFLOWERBED,
        ItemList.STONEWALL,
        ItemList.GROUNDCHERRYFENCE,
        ItemList.HALLOWEENFENCE,
        ItemList.GOTHICFENCEWHITE,
        ItemList.GOTHICFENCEPINK,
        ItemList.GOTHICFENCEBROWN,
        ItemList.GOTHICFENCEDDARKBROWN,
        ItemList.PARKFENCEPINK,
        ItemList.PARKFENCERED,
        ItemList.PARKFENCEPURPLE,
        ItemList.PARKFENCEBLUE,
        ItemList.PARKFENCEGREEN,
        ItemList.PARKFENCEWHITE,
        ItemList.PYLONRED,
        ItemList.PYLONBLUE,
        ItemList.PYLONYELLOW,
        ItemList.PYLONWHITE,
        ItemList.COSMOSBED,
        ItemList.PENCILPFENCE,
        ItemList.CASTLEWALL,
        ItemList.IVYCOVEREDFENCE,
        ItemList.IVYCOVEREDBRICKWALL,
        ItemList.STARFENCE,
        ItemList.ILLUMINATIONFENCE,
        ItemList.CHRISTMASFENCE,
        ItemList.CHRISTMASFENCE2,
        ItemList.SNOWCRYSTALFENCE,
        ItemList.ALICEHEDGE,
        ItemList.CHRISTMASHEDGE,
        ItemList.CHRISTMASHEDGESMALL,
        ItemList.CARDSOLDIERSFENCE,
        ItemList.REDANDWHITECURTAIN,
        ItemList.SNOWHEDGE,
        ItemList.GARLANDFENCE,
        ItemList.CHOCOLATEFENCE,
        ItemList.HEARTSWEETSFENCE,
        ItemList.CANDYFENCE,
        ItemList.HEARTFENCE,
        ItemList.HEARTFENCEHOTPINK,
        ItemList.HEARTFENCEDEEPPINK,
        ItemList.HEARTFENCEORANGE,
        ItemList.HEARTFENCEBROWN,
        ItemList.HEARTFENCEDARKBROWN,
        ItemList.CAMELLIAHEDGE,
        ItemList.BAMBOOWALL,
        ItemList.TILEFENCE,
        ItemList.IVYBRAIDFENCE,
        ItemList.SCHOOLFENCE,
        ItemList.TULIPBED,
        ItemList.PLANTINGFENCE,
        ItemList.FLOWERFENCE,
        ItemList.FLOWERFENCEBIG,
        ItemList.PANSYFENCEMIX,
        ItemList.PANSYFENCEPURPLE,
        ItemList.PANSYFENCEYELLOW,
        ItemList.CLOVERFENCE,
        ItemList.KINDERGARDENFENCE,
        ItemList.HYDRANGEABLUE,
        ItemList.HYDRANGEAPINK,
        ItemList.RAINBOWFENCE,
        ItemList.STARFESFENCE,
        ItemList.PKIDSGACHAFENCE,
        ItemList.PKIDSMUKKUFENCE,
    };
    /// <summary>
    /// Subset of taller fences, queried through IsHighFenceObject.
    /// </summary>
    static HashSet<ItemList> highFenceObjectTable = new HashSet<ItemList>
    {
        ItemList.HEDGE,
        ItemList.STONEWALL,
        ItemList.GOTHICFENCEWHITE,
        ItemList.GOTHICFENCEPINK,
        ItemList.GOTHICFENCEBROWN,
        ItemList.GOTHICFENCEDDARKBROWN,
        ItemList.CASTLEWALL,
        ItemList.ILLUMINATIONFENCE,
        ItemList.SNOWCRYSTALFENCE,
        ItemList.ALICEHEDGE,
        ItemList.CHRISTMASHEDGE,
        ItemList.REDANDWHITECURTAIN,
        ItemList.HEARTFENCE,
        ItemList.HEARTFENCEHOTPINK,
        ItemList.HEARTFENCEDEEPPINK,
        ItemList.HEARTFENCEORANGE,
        ItemList.HEARTFENCEBROWN,
        ItemList.HEARTFENCEDARKBROWN,
        ItemList.CAMELLIAHEDGE,
        ItemList.BAMBOOWALL,
        ItemList.TILEFENCE,
        ItemList.SCHOOLFENCE,
    };
    /// <summary>
    /// Holds only ALICEHEDGE; IsThroughObject reports highcost for an edge whose two cells share
    /// this type.
    /// </summary>
    static HashSet<ItemList> notJumpFenceObjectTable = new HashSet<ItemList>
    {
        ItemList.ALICEHEDGE,
    };

    public static bool IsFenceObject(int id)
    {
        // The int is cast straight to ItemList, so a negated secondary-cell type is not found; the
        // grid overloads below pass m_ObjectType as stored.
        return fenceObjectTable.Contains((ItemList)id);
    }

    public static bool IsHighFenceObject(int id)
    {
        return highFenceObjectTable.Contains((ItemList)id);
    }

    public static bool IsNotJumpFenceObject(int id)
    {
        return notJumpFenceObjectTable.Contains((ItemList)id);
    }

    public static bool IsFenceObject(MapGridController grid)
    {
        // A missing cell is never reported as a fence.
        return grid != null && IsFenceObject(grid.m_ObjectType);
    }

    public static bool IsHighFenceObject(MapGridController grid)
    {
        return grid != null && IsHighFenceObject(grid.m_ObjectType);
    }

    public static bool IsNotJumpFenceObject(MapGridController grid)
    {
        return grid != null && IsNotJumpFenceObject(grid.m_ObjectType);
    }

    public static bool IsThroughObject(MapGridController a, MapGridController b)
    {
        bool jump, highcost;
        // Convenience overload that discards jump and highcost.
        return IsThroughObject(a, b, out jump, out highcost);
    }

    /// <summary>
    /// 隣り合う2つのグリッドの間を通れるかどうか
    /// </summary>
    /// <param name="a"></param>
    /// <param name="b"></param>
    /// <returns>両方がNullだった場合はfalse</returns>
    public static bool IsThroughObject(MapGridController a, MapGridController b, out bool jump, out bool highcost)
    {
        // a and b are the two cells on either side of the edge being followed (see IsMovable); the
        // checks run in order and the first one that matches decides.
        if (a == null && b == null)
        {
            jump = false;
            highcost = false;
            return false;
        }
        else
        if (a != null && b != null)
        {
            int typeA = a.m_ObjectType;
            int typeB = b.m_ObjectType;

            // Two bridge cells are passable only when their ObjectIds differ, one from the
            // column-14 half and one from the column-15 half, so the edge followed is the line
            // between the halves.
            if (typeA == (int)ItemList.OBJ_BRIDGE && typeB == (int)ItemList.OBJ_BRIDGE)
            {
                jump = false;
                highcost = false;
                return a.m_ObjectId != b.m_ObjectId;
            }
            else if (typeA == (int)ItemList.OBJ_BRIDGE && typeB == (int)ItemList.OBJ_CATWALK
                  || typeB == (int)ItemList.OBJ_BRIDGE && typeA == (int)ItemList.OBJ_CATWALK)
            {
                // An edge between a bridge cell and a catwalk cell is always open, and the next
                // case closes every edge between a bridge cell and OBJ.
                jump = false;
                highcost = false;
                return true;
            }
            else if (typeA == (int)ItemList.OBJ_BRIDGE && typeB == (int)ItemList.OBJ
                  || typeA == (int)ItemList.OBJ  && typeB == (int)ItemList.OBJ_BRIDGE)
            {
                jump = false;
                highcost = false;
                return false;
            }
            else if (a.m_IsExtended == false && b.m_IsExtended == false)
            {
                // Two cells both outside the opened area block the edge even when their types
                // would pass.
                jump = false;
                highcost = false;
                return false;
            }

            // A slope closes every edge it touches, whatever the other cell holds.
            if (typeA == (int)ItemList.SLOPE || typeB == (int)ItemList.SLOPE)
            {
                jump = false;
                highcost = false;
                return false;
            }

            // Signs are dropped so the anchor and the negated cells of one object compare equal.
            // The anchor of a 2x2 fence of type T and its neighbour at -T share an ObjectId, so
            // the edge between them closes and jump is set; two separate fences of type T have
            // different ObjectIds and the edge between them stays open.
            int staticA = Mathf.Abs(typeA);
            int staticB = Mathf.Abs(typeB);

            if (staticA == staticB)
            {
                jump = IsFenceObject(staticA);
                highcost = IsNotJumpFenceObject(staticA);
                if (a.m_ObjectId == b.m_ObjectId && !IsThroughObjectType(staticA))
                {
                    return false;
                }
            }
            else
            {
                jump = false;
                highcost = false;
            }
        } else {
            // With only one cell present (the map border), the edge is open unless that cell is
            // OBJ or not extended.
            var grid = a == null ? b : a;
            jump = false;
            highcost = false;

            if(grid.m_ObjectType == (int)ItemList.OBJ || grid.m_IsExtended == false)
            {
                return false;
            }
        }

        // Reached by every pair not rejected above, including two different types side by side.
        return true;
    }

    /// <summary>
    /// 数学的整数位置
    /// </summary>
    /// <param name="mapId"></param>
    /// <returns></returns>
    public static Vector2Int GetCoordinateByMapId(int mapId)
    {
        int n = m_MaxMapColumn;
        // x is the column and y the row: id 95 gives (5, 3).
        return new Vector2Int( mapId % n, mapId / n );
    }

    /// <summary>
    /// 数学的整数位置
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public static int GetMapId(Vector2Int p)
    {
        int n = m_MaxMapColumn;
        // Inverse of GetCoordinateByMapId: (5, 3) gives 95.
        return p.x + p.y * n;
    }
    
    public static MapGridController GetGrid(Vector2Int p)
    {
        // Coordinates outside the grid give null instead of wrapping; (30, 0) would otherwise
        // alias id 30, row 1 column 0.
        if( !Inside(p) ) return null;

        return m_MapGrid[GetMapId(p)];
    }

    public static MapGridController GetGrid(Vector3 p)
    {
        // 最短ルート防壁の場合、MapIdが-1になったりするので //
        int mapId = _GetMapId( p );

        // _GetMapId returns -1 outside the grid, which becomes null here.
        if (0 <= mapId)
        {
            return m_MapGrid[mapId];
        }

        return null;
    }

    public static bool Inside(Vector2Int v)
    {
        int w = m_MaxMapColumn; // max grid of width of the catwalk.
        int h = m_MaxMapRow;// max grid of height of the catwalk. 27+15+15

        return 0 <= v.x && v.x < w && 0 <= v.y && v.y < h;
    }

    public static Vector2 WorldPosition2GridPosition(Vector2 p)
    {
        // Inverts MapPointCreate's layout for a grid object at the origin: after x is shifted by
        // +62, 0.25px - 0.5py gives the column and 0.25px + 0.5py the row. A cell point lands on
        // the centre of its cell, so (-60, 0) becomes (0.5, 0.5).
        p -= new Vector2(-62.0f, 0.0f);
        
        Vector2 xAxis = new Vector2( 0.25f,-0.50f);
        Vector2 yAxis = new Vector2( 0.25f, 0.50f);
        return new Vector2(Vector2.Dot( p, xAxis ), Vector2.Dot( p, yAxis ));
    }

    public static bool Inside(Vector2 p)
    {
        // Tolerates 0.1 grid units beyond every edge, and the upper bounds are the full counts 30
        // and 57, not the last index.
        p = WorldPosition2GridPosition(p);

        float eps = 0.1f;
        return -eps <= p.x && p.x <= m_MaxMapColumn+eps && -eps <= p.y && p.y <= m_MaxMapRow+eps;
    }

    /// <summary>
    /// cur and next are grid corner ids: corner c is the point shared by cells c, c-1, c-30 and
    /// c-31. Ids outside the array and steps that would wrap past column 0 or 29 are refused; a
    /// straight step is checked on the two cells beside the edge and a diagonal step on the one
    /// cell it crosses.
    /// </summary>
    public static bool IsMovable(int cur, int next, out bool jump, out bool higtcost)
    {
        var grid = MapController.m_MapGrid;
        int n = m_MaxMapColumn;
        int count = grid.Length;

        if ((uint)cur >= (uint)count || (uint)next >= (uint)count)
        {
            jump = false;
            higtcost = false;
            return false;
        }

        int d = next - cur;
        // Dividing by n-1 rather than n gives the row step for all eight neighbours: d = 29 gives
        // divY 1, modX -1; d = 31 gives 1, 1; d = -31 gives -1 (integer division truncates), -1;
        // and d = 1 gives 0, 1.
        int divY = (d) / (n-1);
        int modX = d - (divY * n);

        // A corner in column 0 cannot step to a lower column and one in column 29 cannot step to a
        // higher one, which rejects ids that differ by 1 across a row break.
        if((cur % n == 0 && modX < 0)
          ||((cur + 1) % n == 0 && modX > 0))
        {
            jump = false;
            higtcost = false;
            return false;
        }

        if(Mathf.Abs(modX) + Mathf.Abs(divY) == 1)
        {
            // For a straight step, index and temp are the two cells beside the edge: from corner
            // 100, a step to 101 checks cells 100 and 70, to 130 checks 99 and 100, to 99 checks
            // 69 and 99, and to 70 checks 70 and 69.
            int sx = -divY + modX;
            int sy =  modX + divY ;
         
            int index = cur + (sx >= 0 ? 0 : -1) + (sy >= 0 ? 0 : -n);
            int temp = index - modX * n + divY;

            // A cell beyond the array becomes null, which IsThroughObject treats as the map
            // border.
            var ga = (uint)index >= (uint)count ? null : grid[index];
            var gb = (uint)temp  >= (uint)count ? null : grid[temp];

            if (IsThroughObject(ga, gb, out jump, out higtcost) == false)
            {
                return false;
            }
        }
        else
        {
            jump = false;
            higtcost = false;

            // For a diagonal, rg and ud pick the one cell crossed: from corner 100, 131 crosses
            // cell 100, 69 crosses 69, 129 crosses 99 and 71 crosses 70. Jump and cost stay false
            // for diagonals.
            int rg = modX > 0 ? 0 : -1;
            int ud = divY > 0 ? 0 : -n;
            int index = cur + rg + ud;

            if( !IsThroughObject(grid[index]) )
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// 指定したMapIdに対応するポジション
    /// </summary>
    public static Vector3 GetPositionByMapID(int mapid)
    {
        // Returns the stored cell point, which includes the grid object's offset taken in
        // MapPointCreate.
        return m_MapGrid[mapid].m_MapPoint;
    }

    public static Vector3 GetPosition(Vector2Int p)
    {
        return GetPositionByMapID(GetMapId(p));
    }

    public static Vector3 GetCharaWalkPositionByMapID(int mapid)
    {
        // Uses the walk point, 2 units left of the cell point, passed through
        // CharacterStateBase.NormalizePosition.
        return CharacterStateBase.NormalizePosition(m_MapGrid[mapid].m_CharaWalkPoint);
    }

    /// <summary>
    /// ポジションから一番近いMapIdを取得する
    /// </summary>
    public static int Position2NearMapId(Vector3 pos)
    {
        // The origin sits 2 units further left than in WorldPosition2GridPosition, which matches
        // the walk points: with the grid object at the origin, the walk point of row i, column j
        // maps to (j + 0.5, i + 0.5) and floors back to that cell.
        Vector2 p = pos;
        p -= new Vector2(-64.0f, 0.0f);

        Vector2 xAxis = new Vector2(0.25f, -0.50f);
        Vector2 yAxis = new Vector2(0.25f, 0.50f);
        
        int x = Mathf.FloorToInt(Vector2.Dot(p, xAxis));
        int y = Mathf.FloorToInt(Vector2.Dot(p, yAxis));

        // Clamping keeps positions off the grid on a border cell instead of returning -1.
        x = Mathf.Clamp(x, 0, m_MaxMapColumn - 1);
        y = Mathf.Clamp(y, 0, m_MaxMapRow - 1);

        // The row is passed first to the private GetMapId(height, width).
        return GetMapId(y, x);
    }

    public static int[] GetUniqueGrid(Vector3 p, Vector3[] offsets)
    {
        // Keeps the first occurrence of each id in offset order; a probe outside the grid
        // contributes -1, which can appear in the result.
        List<int> list = new List<int>();
        foreach(Vector3 offset in offsets)
        {
            int mapId = _GetMapId(p + offset);
            if(list.IndexOf(mapId) == -1)
                list.Add(mapId);
        }
        return list.ToArray();
    }

    public static int[] GetAdjustGrid(Vector3 p)
    {
        return GetUniqueGrid(p, adjustOffsets);
    }

    /// <summary>
    /// 自分の周りの空いているマスを取得
    /// </summary>
    /// <param name="isTile">タイルならtrue, 置きオブジェならfalse</param>
    /// <param name="mapId">baseのMapId</param>
    /// <returns>自分の周りの空いているマス</returns>
    public Dictionary<MAP_DIRECTION, int> GetNeighborEmptyMapId(bool isTile, int mapId)
    {
        // Filters the four neighbours to those in the free list and keys them by direction: next
        // row is RIGHT_UP, next column RIGHT_DOWN, previous row LEFT_DOWN and previous column
        // LEFT_UP.
        List<int> empty = (!isTile) ? GetEmptyMapIdForDecoparts(mapId) : GetEmptyMapIdForTile(mapId);

        Dictionary<MAP_DIRECTION, int> ret = new Dictionary<MAP_DIRECTION, int>();

        if (mapId + m_MaxMapColumn < m_MapGrid.Length && empty.Contains(mapId + m_MaxMapColumn))
        {
            ret.Add(MAP_DIRECTION.RIGHT_UP, mapId + m_MaxMapColumn);
        }

        if ((mapId + 1) % m_MaxMapColumn != 0 && empty.Contains(mapId + 1))
        {
            ret.Add(MAP_DIRECTION.RIGHT_DOWN, mapId + 1);
        }

        if (0 < mapId - m_MaxMapColumn && empty.Contains(mapId - m_MaxMapColumn))
        {
            ret.Add(MAP_DIRECTION.LEFT_DOWN, mapId - m_MaxMapColumn);
        }

        if (mapId % m_MaxMapColumn != 0 && empty.Contains(mapId - 1))
        {
            ret.Add(MAP_DIRECTION.LEFT_UP, mapId - 1);
        }

        return ret;
    }

    /// <summary>
    /// どの方向に移動したか取得する
    /// </summary>
    /// <param name="beforeMapId">前回のマップId</param>
    /// <param name="currentMapId">現在のマップID</param>
    /// <returns>前回から現在の移動方向 ex)右上に動いていたら結果はLEFT_DOWN</returns>
    private MAP_DIRECTION GetDirection(int beforeMapId, int currentMapId)
    {
        // Returns the direction of the step from beforeMapId to currentMapId in the mapping used
        // by GetNeighborEmptyMapId: before = current - 1 is a step of +1, RIGHT_DOWN, and before =
        // current - 30 is a step of +30, RIGHT_UP; any other pair gives NONE.
        if (beforeMapId == currentMapId - 1)
        {
            return MAP_DIRECTION.RIGHT_DOWN;
        }
        if (beforeMapId == currentMapId + m_MaxMapColumn)
        {
            return MAP_DIRECTION.LEFT_DOWN;
        }
        if (beforeMapId == currentMapId - m_MaxMapColumn)
        {
            return MAP_DIRECTION.RIGHT_UP;
        }
        if (beforeMapId == currentMapId + 1)
        {
            return MAP_DIRECTION.LEFT_UP;
        }

        return MAP_DIRECTION.NONE;
    }

    /// <summary>
    /// ドラッグ中該当オブクジェクトをどこにおくか決める
    /// </summary>
    public int GetSuccessionNextMapId(bool isTile, int beforeMapId, int currentMapId)
    {
        // Keeps a drag moving straight: the neighbour in the direction of the last step wins when
        // it is free, otherwise the first free neighbour the dictionary enumerates, and -1 when
        // none is free. Dragging from 100 to 101 gives RIGHT_DOWN, so 102 is returned when free.
        MAP_DIRECTION direction = this.GetDirection(beforeMapId, currentMapId);

        int ret = -1;
        var empties = this.GetNeighborEmptyMapId(isTile, currentMapId);
        if (direction != MAP_DIRECTION.NONE && empties.ContainsKey(direction))
        {
            ret = empties[direction];
        }
        else if (0 < empties.Count)
        {
            ret = empties.First().Value;
        }

        return ret;
    }

    /// <summary>
    /// ワールド座標からマップIdを取得する
    /// </summary>
    private static int _GetMapId(Vector3 pos)
    {
        // Floors the grid position, so any point inside a cell's diamond maps to that cell, and a
        // point outside the grid gives -1.
        Vector2 p = WorldPosition2GridPosition( pos );
        int n = m_MaxMapColumn;
        int x = Mathf.FloorToInt(p.x);
        int y = Mathf.FloorToInt(p.y);
        if( !Inside( new Vector2Int(x,y) ) ) {
            return -1;
        }
        return x + y * n;
    }
    
    /// <summary>
    /// ワールド座標からマップID取得
    /// </summary>
    public static int GetNearMapId(Vector3 pos)
    {
        Vector2 p = WorldPosition2GridPosition(pos);
        // Rounds to the nearest integer and clamps: grid position (3.2, 4.7) becomes column 3, row
        // 5, id 153, and positions off the grid snap to the border.
        int x = Mathf.Clamp(Mathf.FloorToInt(p.x + 0.5f), 0, m_MaxMapColumn - 1);
        int y = Mathf.Clamp(Mathf.FloorToInt(p.y + 0.5f), 0, m_MaxMapRow - 1);
        return x + y * m_MaxMapColumn;
    }

    /// <summary>
    /// 指定したMapIdにモグラがいたら消してしまう
    /// </summary>
    public static void RemoveMole(int mapId)
    {
        // Every child of the mole container standing on mapId is destroyed, not only the first;
        // Unity carries out Destroy at the end of the frame.
        foreach (Transform moleTra in AnimalController.sInstance.m_MoleBox)
        {
            MoleAnimationManager moleCtrl = moleTra.GetComponent<MoleAnimationManager>();
            if (moleCtrl != null && moleCtrl.m_MapId == mapId)
            {
                GameObject.Destroy(moleCtrl.gameObject);
            }
        }
    }

    // Get Map Ids
    private static int GetMapId(int heightIndex, int widthIndex)
    {
        // The row comes first: (4, 10) gives 130.
        return widthIndex + heightIndex * m_MaxMapColumn;
    }

    public static bool IsNecessaryExtension()
    {
        // Cells 870 and 899 are the first and last columns of row 29, the first cliff row; true
        // only when both are OBJZ.
        return m_MapGrid[870].m_ObjectType == (int)ItemList.OBJZ && m_MapGrid[899].m_ObjectType == (int)ItemList.OBJZ;
    }

    public static bool IsSetUp(ItemList item)
    {
        // Linear scan over all 1710 cells that returns at the first cell whose object type or tile
        // type equals the item.
        int objId = (int)item;
        for (int i = 0; i < m_MapGrid.Length; i++)
        {
            if (m_MapGrid[i].m_ObjectType == objId || m_MapGrid[i].m_TileType == objId)
            {
                return true;
            }
        }

        return false;
    }

    public static AREA GetArea(int mapid)
    {
        // The ranges follow the row boundaries: 0–359 are rows 0–11, 360–869 rows 12–28 and
        // 870–1709 rows 29–56.
        if(mapid >= 0 && mapid <= 359)
        {
            return AREA.SEA_SIDE;
        }
        if (mapid >= 360 && mapid <= 869)
        {
            return AREA.RIVER_SIDE;
        }
        if (mapid >= 870 && mapid <= 1709)
        {
            return AREA.UPPER;
        }

        return AREA.ANOTHER;// 全体マップ外
    }

    // Update is called once per frame
    void Update()
    {
    }
}
