/*
 * Hands out preset map ids for a few named facilities, so that new placements go to fixed spots
 * until every preset id has been used. Awake parks the instance in tmp, and Init(false) promotes
 * it to sInstance and fills the table. Apply moves each cursor past facilities already on the map.
 * After that, each IsForceDisposition call returns the next id for the object's name. Entries drop
 * out once they run out of ids. The component destroys itself when the table empties, when move
 * mode starts or when Quit is called. OnDestroy clears sInstance, which makes IsEnded true.
 */
using System.Collections.Generic;

using UnityEngine;

public class ForceDispositionManager : MonoBehaviour
{
    /// <summary>
    /// Element 0 of each array is a cursor to the next id to hand out and starts at 1. The later
    /// elements are the map ids.
    /// </summary>
    SortedDictionary<string, int[]> disposition = new SortedDictionary<string, int[]>();
    static ForceDispositionManager sInstance;
    /// <summary>
    /// Holds the awoken instance until Init decides whether to activate it or destroy it.
    /// </summary>
    static ForceDispositionManager tmp;

    public static bool IsEnded { get { return sInstance == null; } }

    public static void Quit()
    {
        if (sInstance != null)
        {
            sInstance._Quit();
        }
    }

    public void Awake()
    {
        if (FriendIslandController.In())
        {
            Destroy(gameObject);
            sInstance = null;
            tmp = null;
        }
        else
        {
            tmp = this;
        }
    }

    public static void Init(bool quit)
    {
        if (tmp == null)
        {
            return;
        }

        if (quit)
        {
            // Init(true) discards the pending instance without ever setting sInstance.
            Destroy(tmp.gameObject);
            return;
        }

        sInstance = tmp;
        // Names and offset arrays pair up by index. Because Add throws on a duplicate key, the
        // table can be filled only once per instance.
        var item = new[] { "FIELD", "APIARY", "BAKERY", "COWPASTURE", "DAIRY" };
        var offset = new[] {
            new[] { 1, 12, 13, 42, 43, 10, 11, 40, 41, 70, 71, 100, 101 },
            new[] { 1, 258 },
            new[] { 1, 137 },
            new[] { 1, 19 },
            new[] { 1, 139 },
        };
        for (int i = 0; i < item.Length; i++)
        {
            sInstance.disposition.Add(item[i], offset[i]);
        }
    }

    public void Update()
    {
        if (PlayerController.IsMoveModeActived())
        {
            _Quit();
        }
    }

    public static void Apply()
    {
        if (sInstance == null)
        {
            return;
        }

        // 既にレイアウトされている数を調べる
        var mapObjs = MapController.m_MapGrid;
        var removeNames = new List<string>();

        // Maps each object type to the same array instance held in disposition, so incrementing
        // param[0] moves the shared cursor.
        var dict = new Dictionary<int, int[]>();
        foreach (var pair in sInstance.disposition) {
            ItemListParam.InnerClass itemParam;
            if (GameController.TryGetItemByName(pair.Key, out itemParam)) {
                dict[(int)itemParam.ObjectName] = pair.Value;
            }
        }

        foreach (var mapObj in mapObjs) {
            int objType = mapObj.m_ObjectType;
            int[] param;
            // Negative object types, and types with no preset entry, are not counted.
            if (objType < 0 || !dict.TryGetValue(objType, out param)) {
                continue;
            }
            param[0]++;
        }
        // For example, six fields on the map give a cursor of 1 + 6 - 4 = 3, so the next field
        // gets id 42.
        sInstance.disposition["FIELD"][0] -= 4;// 4つは牧草地として使用される

        foreach (var pair in sInstance.disposition)
        {
            var val = pair.Value;
            // A cursor equal to the array length means no ids are left. For example, APIARY {1,
            // 258} with one apiary placed has cursor 2 and is removed.
            if (val.Length <= val[0])
            {
                removeNames.Add(pair.Key);
            }
        }

        foreach (var name in removeNames)
        {
            sInstance.disposition.Remove(name);
        }

        if (sInstance.disposition.Count == 0)
        {
            sInstance._Quit();
        }
    }

    /// <summary>
    /// When no instance is active, the result is false and mapid is -1.
    /// </summary>
    public static bool IsForceDisposition(ObjectManager obj, out int mapid)
    {
        if (sInstance != null)
        {
            return sInstance._IsForceDisposition(obj, out mapid);
        }
        else
        {
            mapid = -1;
            return false;
        }
    }

    void OnDestroy()
    {
        sInstance = null;
    }

    private void _Quit()
    {
        Destroy(gameObject);
    }

    private bool _IsForceDisposition(ObjectManager obj, out int mapid)
    {
        int[] param;
        var name = obj.name;
        // Lookup uses the GameObject's name, so it must match the table keys exactly.
        if (disposition.TryGetValue(name, out param))
        {
            // Post-increment reads the current slot and advances the cursor in a single step.
            int i = param[0]++;
            mapid = param[i];

            // This was the last id for the name, so the entry is removed, and the manager ends
            // once the table is empty.
            if (param.Length <= i + 1)
            {
                disposition.Remove(name);

                if (disposition.Count == 0)
                {
                    _Quit();
                }
            }
            return true;
        }
        mapid = -1;
        return false;
    }
}
