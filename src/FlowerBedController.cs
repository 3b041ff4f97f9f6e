/*
 * A lazily created single instance holds flower records in two dictionaries. One is keyed by int,
 * the other by the ItemList name string. ConvertRecord folds the int-keyed entries into the
 * string-keyed one. AddTotalCount and IsFirstGet work only on the string-keyed dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using FlowerBedModel;

public class FlowerBedController {

    private static FlowerBedController m_Instance = null;

    [SerializeField] private Dictionary<int, FlowerRecord> m_Record = new Dictionary<int, FlowerRecord>();
    [SerializeField] private Dictionary<string, FlowerRecord> m_NewRecord = new Dictionary<string, FlowerRecord>();

    private FlowerBedController() {
    }

    /// <summary>
    /// Creates the instance on first access and returns the same one afterwards.
    /// </summary>
    public static FlowerBedController I {
        get{
           return GetInstance();
        }
    }

    private static FlowerBedController GetInstance() {
        if (m_Instance == null) {
            m_Instance = new FlowerBedController();
        }
        return m_Instance;
    }

    public Dictionary<int, FlowerRecord> Record { 
        get {
            return m_Record;
        } 
        set {
            m_Record = value;
        } 
    }

    public Dictionary<string, FlowerRecord> NEW_Recoard { 
        get {
            return m_NewRecord;
        } 
        set {
            m_NewRecord = value;
        } 
    }

    /// <summary>
    /// Casts each int key to ItemList and uses its ToString name as the new key; a value with no
    /// named member turns into its digits, such as 5 giving "5". Entries already present under that
    /// name are kept and the int entry is dropped. The int dictionary is then replaced with an
    /// empty one.
    /// </summary>
    public void ConvertRecord() {
        foreach (KeyValuePair<int, FlowerRecord> item in m_Record) {
            if (!m_NewRecord.ContainsKey(((ItemList)item.Key).ToString())) {
                m_NewRecord.Add(((ItemList)item.Key).ToString(), item.Value);
            }
        }
        m_Record = new Dictionary<int, FlowerRecord>();
    }

    /// <summary>
    /// Adds count to an existing entry by changing it in place through the indexer, which compiles
    /// only because FlowerRecord is a reference type. Otherwise it inserts a new record starting at
    /// count. A negative count is applied as given.
    /// </summary>
    public void AddTotalCount(ItemList item, int count = 1) {
        if (m_NewRecord.ContainsKey(((ItemList)item).ToString())) { 
            m_NewRecord[((ItemList)item).ToString()].count += count;
        } else {
            FlowerRecord record    = new FlowerRecord();
            record.count           = count;
            m_NewRecord.Add(((ItemList)item).ToString(), record);
        }
    }

    /// <summary>
    /// True when the item has no entry or its count is exactly 0. For example, after
    /// AddTotalCount(item) it returns false.
    /// </summary>
    public bool IsFirstGet(ItemList item) {
        if (!m_NewRecord.ContainsKey(((ItemList)item).ToString()) || m_NewRecord[((ItemList)item).ToString()].count == 0) {
            return true;
        }
        return false;
    }
}
