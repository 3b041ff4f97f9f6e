/*
 * Holds the placement of an accessory for each atlas sprite frame of a character. OnEnable sorts
 * the list by atlas name, then sprite name, then turned before unturned. Lookups binary-search
 * that order, and each result, including misses, is cached by a string key. TryGetFrameInfo
 * ignores facing, while TryGetFrameInfoStrict also matches targetTurned.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// アクセサリーの置く位置定義情報
public class AccessoryTransform : ScriptableObject
{
    [Serializable]
    public class FrameInfo
    {
        public exAtlas targetAtlas;
        public string targetSpriteName;
        public bool targetTurned;

        /// <summary>
        /// zValueIndex is passed to CharacterLayer by Accessory, and spriteIndex picks the entry in
        /// Accessory.drawObjectTable.
        /// </summary>
        public int zValueIndex;
        public int spriteIndex;
        public Vector3 offset;
        public float rotate;
        public Vector3 scale;
        public Vector2 shear = Vector2.zero;
    }

    public class FrameKey
    {
        public exAtlas atlas;
        public string spriteName;

        public bool turn;
    }

    public class FrameValue
    {
        public int? zValueIndex;
        public int? spriteIndex;
        public Vector3 offset = Vector3.zero;
        public float rotate;
        public Vector3 scale = Vector3.one;
        public Vector2? shear;
    }

    public List<FrameInfo> frameInfoArray;

    /// <summary>
    /// Keys are the atlas hash plus the sprite name, followed by "*" for non-strict lookups or
    /// "1"/"0" for strict ones. Negative results are stored too, so repeated misses skip the
    /// search.
    /// </summary>
    private Dictionary<string, int> m_indexCache = new Dictionary<string, int>();
    public void FrameInfoSort(bool flag = false)
    {
        frameInfoArray.Sort(FrameInfoStrictComparer.instance);
    }

    void OnEnable()
    {
        // BinarySearch only works on a list ordered by the same comparer, so the list is sorted as
        // soon as the asset is enabled.
        frameInfoArray.Sort(FrameInfoStrictComparer.instance);
    }

    private int _GetIndex(FrameKey key)
    {
        string hashKey = key.atlas.GetHashCode() + key.spriteName + "*";
        if (m_indexCache.ContainsKey(hashKey))
        {
            return m_indexCache[hashKey];
        }
        FrameInfo findFrameInfo = new FrameInfo();

        findFrameInfo.targetAtlas = key.atlas;
        findFrameInfo.targetSpriteName = key.spriteName;
        findFrameInfo.targetTurned = false;
        // FrameInfoComparer ignores targetTurned, and its order agrees with the strict sort on
        // atlas and name, so the search lands on either facing's entry for that sprite.
        int index = frameInfoArray.BinarySearch(findFrameInfo, FrameInfoComparer.instance);
        if (!m_indexCache.ContainsKey(hashKey)) m_indexCache.Add(hashKey, index);
        return index;

    }
    private int _GetIndexStrict(FrameKey key)
    {
        string hashKey = key.atlas.GetHashCode() + key.spriteName + (key.turn?"1":"0");
        if (m_indexCache.ContainsKey(hashKey))
        {
            return m_indexCache[hashKey];
        }

        FrameInfo findFrameInfo = new FrameInfo();
        findFrameInfo.targetAtlas = key.atlas;
        findFrameInfo.targetSpriteName = key.spriteName;
        findFrameInfo.targetTurned = key.turn;
        int index = frameInfoArray.BinarySearch(findFrameInfo, FrameInfoStrictComparer.instance);
        if (!m_indexCache.ContainsKey(hashKey)) m_indexCache.Add(hashKey, index);
        return index;
    }

    public FrameInfo TryGetFrameInfo(FrameKey key)
    {
        int index = _GetIndex(key);
        // BinarySearch returns a negative complement when nothing matches, which becomes null
        // here.
        if (index >= 0)       // 無かったらよんでない！
        {
            return frameInfoArray[index];
        }

        return null;
    }

    public FrameInfo TryGetFrameInfoStrict(FrameKey key)
    {
        int index = _GetIndexStrict(key);
        if (index >= 0)       //     無かったらよんでない！
        {
            return frameInfoArray[index];
        }

        return null;
    }

    private class FrameInfoStrictComparer : IComparer<FrameInfo>
    {
        public static FrameInfoStrictComparer instance = new FrameInfoStrictComparer();

        public int Compare(FrameInfo a, FrameInfo b)
        {
            // Atlases are ordered by name only when both are set and differ; if either is null,
            // the comparison falls through to the sprite name.
            if (a.targetAtlas != null && b.targetAtlas != null && a.targetAtlas != b.targetAtlas)
            {
                return a.targetAtlas.name.CompareTo(b.targetAtlas.name);
            }

            if (a.targetSpriteName != b.targetSpriteName)
            {
                return a.targetSpriteName.CompareTo(b.targetSpriteName);
            }

            // The arguments are reversed so that true sorts before false.
            return b.targetTurned.CompareTo(a.targetTurned);
        }
    }

    private class FrameInfoComparer : IComparer<FrameInfo>
    {
        public static FrameInfoComparer instance = new FrameInfoComparer();

        public int Compare(FrameInfo a, FrameInfo b)
        {
            if (a.targetAtlas != null && b.targetAtlas != null && a.targetAtlas != b.targetAtlas)
            {
                return a.targetAtlas.name.CompareTo(b.targetAtlas.name);
            }

            return a.targetSpriteName.CompareTo(b.targetSpriteName);
        }
    }
}
