/*
 * Resolves an enum type from its name and builds two-way lookups between each member name and its
 * position in the order Enum.GetValues returns.
 */
using System;
using System.Collections.Generic;

public class EnumPropertyAttribute : UnityEngine.PropertyAttribute
{
    public readonly Type enumType;
    public readonly Dictionary<string, int> name2index;
    public readonly string[] index2name;

    public EnumPropertyAttribute(string enumTypeName)
    {
        // Type.GetType returns null for a name it cannot resolve, and Enum.GetValues then throws.
        enumType = Type.GetType(enumTypeName);
        name2index = new Dictionary<string, int>();

        var strs = new List<string>();
        foreach (object value in Enum.GetValues(enumType))
        {
            string name = value.ToString();
            // The index is the list count before the add, so the first name gets 0 and
            // index2name[name2index[n]] equals n.
            name2index.Add(name, strs.Count);
            strs.Add(name);
        }

        index2name = strs.ToArray();
    }
}
