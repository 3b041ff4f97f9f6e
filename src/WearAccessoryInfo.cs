/*
 * Describes an accessory worn by a pet. It holds the parts the accessory occupies, the Accessory
 * components that draw it, an optional special motion with its color, and a cached item id. Part
 * merges the part list into one flag value, and the Editor methods edit that list without adding
 * duplicates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WearAccessoryInfo : MonoBehaviour
{
    [SerializeField]
    private CharaAnime m_SpecialMotion;
    [SerializeField]
    private List<AccessoryPart> m_AccessoryParts;
    [SerializeField]
    private List<Accessory> m_AccessoryList = new List<Accessory>();

    [SerializeField]
    private Color m_SpecialMotionColor = Color.white;

    private ItemList m_ItemList = ItemList.NONE;

    public List<Accessory> AccessoryList
    {
        get { return m_AccessoryList; } 
    }

    public CharaAnime SpecialMotion
    {
        get { return m_SpecialMotion; }
        set { m_SpecialMotion = value; }
    }

    public Color SpecialMotionColor
    {
        get { return m_SpecialMotionColor; }
        set { m_SpecialMotionColor = value; }
    }

    public Dictionary<string, Accessory> AccessoryDictionary
    {
        get
        {
            // A new dictionary is built on every read; null entries are skipped, and two
            // accessories with the same name make Add throw ArgumentException.
            Dictionary<string, Accessory> dictionary = new Dictionary<string, Accessory>();
            foreach (Accessory accessory in m_AccessoryList)
            {
                if (accessory != null)
                {
                    dictionary.Add(accessory.name, accessory);
                }
            }
            return dictionary;
        }
    }

    public AccessoryPart Part
    {
        get
        {
            // The listed parts are combined with bitwise OR, so a list holding HEAD and EYE gives
            // HEAD | EYE, and an empty list gives the value 0.
            int part = 0;
            foreach (AccessoryPart p in m_AccessoryParts)
            {
                part |= (int)p;
            }
            return (AccessoryPart)part;
        }
    }

    public ItemList ToItemList()
    {
        // The lookup result is cached, but a NONE result leaves the cache unset, so the lookup
        // runs again on the next call.
        if (m_ItemList == ItemList.NONE)
        {
            m_ItemList = GameController.GetItemNameByName(name);
        }
        return m_ItemList;
    }

    /************/
    /**エディタ**/
    /************/
    public void EditorAddAccessoryPart(AccessoryPart part)
    {
        if (!m_AccessoryParts.Contains(part))
        {
            m_AccessoryParts.Add(part);
        }
    }

    public void EditorRemoveAccessoryPart(AccessoryPart part)
    {
        if (m_AccessoryParts.Contains(part))
        {
            m_AccessoryParts.Remove(part);
        }
    }

    public List<AccessoryPart> EditorGetAccessoryPart()
    {
        // Returns the live list, so changes by the caller edit this component's data.
        return m_AccessoryParts;
    }
}
