/*
 * Reads three accessory shelf lists (recommend, head and body) from stored preferences and turns
 * each into a list of shelf models. When a stored value is null or empty, a built-in default
 * string is used instead. Each Get*Space call also records the exact string it parsed.
 * IsJsonSameAsBefore compares the current stored strings with those records, so it can only report
 * true after all three Get*Space methods have run at least once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Nyanko;

public class AccessoryNetworkHelper
{
    public static bool m_HasUpdateBuyableAccessoryList = true;

    /// <summary>
    /// Read by AccessoryShopDialog.StartOpen to show or hide the header web button.
    /// </summary>
    public static bool m_IsShowAccessoryNews = false;

    /// <summary>
    /// Fallbacks for a null or empty stored value. The trailing newline leaves an empty piece after
    /// Split, which the parse loops skip, so the body default parses to one shelf holding the
    /// single id 1486.
    /// </summary>
    static string m_DefaultRecommendJson = "{\"items\":[]}\n";
    static string m_DefaultHeadJson = "{\"items\":[]}\n";
    static string m_DefaultBodyJson = "{\"items\":[1486]}\n";

    /// <summary>
    /// Snapshots of the last string each Get*Space parsed. They stay empty until that method runs
    /// once, and because the defaults are non-empty, a completed read never leaves them empty.
    /// </summary>
    static string m_BeforeReadRecommendJson = string.Empty;
    static string m_BeforeReadHeadJson = string.Empty;
    static string m_BeforeReadBodyJson = string.Empty;

    /// <summary>
    /// True only when every snapshot is set and equals what its getter returns now. An unread list
    /// or a changed stored value gives false.
    /// </summary>
    public static bool IsJsonSameAsBefore()
    {
        if (m_BeforeReadRecommendJson == string.Empty || GetRecommendJson() != m_BeforeReadRecommendJson )
        {
            return false;
        }
        if (m_BeforeReadHeadJson == string.Empty || GetHeadJson() != m_BeforeReadHeadJson)
        {
            return false;
        }
        if (m_BeforeReadBodyJson == string.Empty || GetBodyJson() != m_BeforeReadBodyJson)
        {
            return false;
        }
        return true;
    }

    private static string GetRecommendJson()
    {
        string recommendJsonBuf = PrefsAccessor.GetAccessoryRecommendSpaceList();
        if (string.IsNullOrEmpty(recommendJsonBuf))
        {
            return m_DefaultRecommendJson;
        }
        return recommendJsonBuf;
    }

    public static List<AccessoryRecommendShelfModel> GetRecommendSpace()
    {
        string recommendJsonBuf = GetRecommendJson();
        m_BeforeReadRecommendJson = recommendJsonBuf;
        // Split() with no arguments breaks on whitespace, so each whitespace-free piece is
        // deserialized as one shelf. For example, {"items":[1]} newline {"items":[2]} gives two
        // shelves.
        var values = new List<string>(recommendJsonBuf.Split());
        var result = new List<AccessoryRecommendShelfModel>();
        if (values != null && 0 < values.Count)
        {
            foreach (string jsonValue in values)
            {
                // Skips the empty pieces left by a trailing newline or repeated whitespace.
                if (jsonValue != null && jsonValue != String.Empty)
                {
                    result.Add(JSONSerializer.Deserialize<AccessoryRecommendShelfModel>(jsonValue));
                }
            }
        }
        return result;
    }

    private static string GetHeadJson()
    {
        string headJsonBuf = PrefsAccessor.GetAccessoryHeadSpaceList();
        if (string.IsNullOrEmpty(headJsonBuf))
        {
            return m_DefaultHeadJson;
        }
        return headJsonBuf;
    }

    /// <summary>
    /// Same snapshot-then-parse steps as GetRecommendSpace, applied to the head list.
    /// </summary>
    public static List<AccessoryHeadShelfModel> GetHeadSpace()
    {
        string headJsonBuf = GetHeadJson();
        m_BeforeReadHeadJson = headJsonBuf;
        var values = new List<string>(headJsonBuf.Split());
        var result = new List<AccessoryHeadShelfModel>();
        if (values != null && 0 < values.Count)
        {
            foreach (string jsonValue in values)
            {
                if (jsonValue != null && jsonValue != String.Empty)
                {
                     result.Add(JSONSerializer.Deserialize<AccessoryHeadShelfModel>(jsonValue));
                }
            }
        }
        return result;
    }

    private static string GetBodyJson()
    {
        string bodyJsonBuf = PrefsAccessor.GetAccessoryBodySpaceList();
        if (string.IsNullOrEmpty(bodyJsonBuf))
        {
            return m_DefaultBodyJson;
        }
        return bodyJsonBuf;
    }

    /// <summary>
    /// Same snapshot-then-parse steps as GetRecommendSpace, applied to the body list.
    /// </summary>
    public static List<AccessoryBodyShelfModel> GetBodySpace()
    {
        string bodyJsonBuf = GetBodyJson();
        m_BeforeReadBodyJson = bodyJsonBuf;
        var values = new List<string>(bodyJsonBuf.Split());
        var result = new List<AccessoryBodyShelfModel>();
        if (values != null && 0 < values.Count)
        {
            foreach (string jsonValue in values)
            {
                if (jsonValue != null && jsonValue != String.Empty)
                {
                    result.Add(JSONSerializer.Deserialize<AccessoryBodyShelfModel>(jsonValue));
                }
            }
        }
        return result;
    }

}
