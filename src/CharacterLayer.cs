/*
 * Maps display-priority keys to Z offsets for character layers, with one table for general layers
 * and one keyed by descriptive labels for tool items. Both tables are static and shared. Each
 * instance copies their keys and values into arrays on first use, and the index-based getters read
 * those arrays, so an index refers to the table's enumeration order. The static lookups read the
 * tables directly: by key for general layers and by position for tool items.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// キャラクタのレイヤーを扱うクラス.
/// </summary>
public class CharacterLayer
{
    // 表示優先順位のインデックスと、実際の表示数値の参照辞書.
    private static readonly Dictionary<string, float> optionZValueDict = new Dictionary<string, float>()
    {
        {"0", -0.01f},
        {"1", -0.0096f},
        {"2", -0.0093f},
        {"3", -0.009f},
        {"4", -0.0087f},
        {"5", -0.0084f},
        {"6", -0.0081f},
        {"7", -0.0078f},
        {"8", -0.0075f},
        {"9", -0.0072f},
        {"10", -0.0069f},
        {"11", -0.0066f},
        {"12", -0.0063f},
        {"13", -0.006f},
        {"14", -0.0057f},
        {"15", -0.0054f},
        {"16", -0.0051f},
        {"17", -0.0048f},
        {"18", -0.0045f},
        {"19", -0.0042f},
        {"20", -0.0039f},
        {"21", -0.0036f},
        {"22", -0.0033f},
        {"23", -0.003f},
        {"24", -0.0027f},
        {"25", -0.0024f},
        {"26", -0.0021f},
        {"27", -0.0018f},
        {"28", -0.0015f},
        {"29", -0.0012f},
        {"30", -0.0009f},
        {"31", -0.0006f},
        {"32", -0.0003f},
        {"33", 0.0f},
        {"34", 0.0003f},
        {"35", 0.0006f},
        {"36", 0.0009f},
        {"37", 0.0011f},
        {"38", 0.0014f},
        {"39", 0.0017f},
        {"40", 0.0020f},
        {"41", 0.0023f},
        {"42", 0.0026f},
        {"43", 0.0029f},
        {"44", 0.0032f},
        {"45", 0.0035f},
        {"46", 0.0038f},
        {"47", 0.0041f},
        {"48", 0.0044f},
        {"49", 0.0047f},
        {"50", 0.0050f},
        {"51", 0.0053f},
        {"52", 0.0056f},
        {"53", 0.0059f},
        {"54", 0.0062f},
        {"55", 0.0065f},
        {"56", 0.0068f},
        {"57", 0.0071f},
        {"58", 0.0074f},
        {"59", 0.0077f},
        {"60", 0.0080f},
    };

    // 表示優先順位のインデックスと、実際の表示数値の参照辞書.
    // 道具アイテム用.
    private static readonly Dictionary<string, float> accessoryOptionZValueDict = new Dictionary<string, float>()
    {
        { "本体より手前(袖など)", -0.0056f },
        { "頭より手前(帽子など)", -0.0042f },
        { "体より手前(ベースの服)", -0.0036f },
        { "マスクより奥(左腕など)", -0.0027f },
        { "後ろの腕より奥(羽衣)", +0.0062f },
        { "後ろ向きで体より手前(羽衣)", -0.0060f },
        { "加工施設の手の手前(Foodなど)", -1.7f },
        { "ドラムセットの手より手前(袖)", -0.0063f },
        { "釣りのときの腕より前", -0.0530f },
        { "袖より前(頭)", -0.0057f},
        { "釣りのときの袖よりも前", -0.0550f},
    };

    // レイヤーのキー配列を取得.
    private string[] m_optionZValueDictKeyCache = null;
    /// <summary>
    /// Built once per instance on first read and then returned as the same array every time; its
    /// order matches OptionZValueArray, so a key's position is also the index of its Z value.
    /// </summary>
    public string[] DisplayIndexArray { get {
            if (m_optionZValueDictKeyCache == null)
            {
                m_optionZValueDictKeyCache = optionZValueDict.Keys.ToArray();
            }
            return m_optionZValueDictKeyCache;
        }
    }

    // 道具アイテムのレイヤーキー配列. 
    private string[] m_accessoryOptionZValueDictKeyCache = null;
    /// <summary>
    /// Same lazy caching as DisplayIndexArray; labels line up position by position with
    /// ToolOptionZValueArray.
    /// </summary>
    public string[] AccessoryToolDisplayIndexArray { get {
            if (m_accessoryOptionZValueDictKeyCache == null)
            {
                m_accessoryOptionZValueDictKeyCache = accessoryOptionZValueDict.Keys.ToArray();
            }
            return m_accessoryOptionZValueDictKeyCache;
        } }

    // Zの値の配列.
    private float[] m_optionZValueDictValueCache;
    /// <summary>
    /// Z values in the general table's enumeration order, cached on first read; GetOptionZValue
    /// indexes into it.
    /// </summary>
    public float[] OptionZValueArray
    {
        get
        {
            if (m_optionZValueDictValueCache == null)
            {
                m_optionZValueDictValueCache = optionZValueDict.Values.ToArray();
            }

            return m_optionZValueDictValueCache;
        }
    }

    // 道具アイテムのレイヤー用.
    private float[] m_accessoryOptionZValueDictValueCache = null;
    /// <summary>
    /// Tool-item Z values in enumeration order, cached on first read for GetToolOptionZValue.
    /// </summary>
    public float[] ToolOptionZValueArray
    {
        get
        {
            if (m_accessoryOptionZValueDictValueCache == null)
            {
                m_accessoryOptionZValueDictValueCache = accessoryOptionZValueDict.Values.ToArray();
            }

            return m_accessoryOptionZValueDictValueCache;
        }
    }

    public Dictionary<string, float> OptionZValueDict
    {
        // Returns the shared static table itself, not a copy.
        get { return optionZValueDict; }
    }

    /// <summary>
    /// 表示優先順位から取得.
    /// </summary>
    /// <param name="index">優先順位, 小さいほど手前.</param>
    public float GetOptionZValue(int index)
    {
        float[] dicts = OptionZValueArray;
        // Indexes at or past the end fall back to the first entry: with 61 entries, index 61
        // yields the value stored under key "0", -0.01f.
        return index < dicts.Length ? dicts[index] : dicts[0];
    }

    /// <summary>
    /// 表示優先順位から取得 道具アイテム用.
    /// </summary>
    /// <param name="index">優先順位, 小さいほど手前.</param>
    public float GetToolOptionZValue(int index)
    {
        float[] dicts = ToolOptionZValueArray;
        // Indexes at or above the 11 tool entries fall back to the first entry, as in
        // GetOptionZValue.
        return index < dicts.Length ? dicts[index] : dicts[0];
    }

    /// <summary>
    /// 指定キーからレイヤーIDを取得.
    /// </summary>
    public static float TryGetOptionZValue(string key)
    {
        float value;
        // A key missing from the table, such as "61", returns the value stored under "1" instead
        // of failing.
        return optionZValueDict.TryGetValue(key, out value) ? value : optionZValueDict["1"];
    }

    /// <summary>
    /// 道具アイテムのレイヤーIDを取得.
    /// </summary>
    public static float TryGetAccessoryZValue(int index)
    {
        // Negative indexes give 0f without touching the table.
        if (index < 0) { return 0f; }
        // ElementAt walks the dictionary's enumeration to the given position, so the index follows
        // entry order; an index at or past the 11 entries makes ElementAt throw.
        return accessoryOptionZValueDict
            .ElementAt(index)
            .Value;
    }
}
