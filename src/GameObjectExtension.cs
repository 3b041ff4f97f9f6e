/*
 * Extension methods on GameObject: a component search up the parent chain, plus shorthand setters
 * and getters for the transform's position, scale and parent.
 */
using UnityEngine;

public static class GameObjectExtension
{    
    /// <summary>
    /// Checks the object itself first, then each ancestor in turn, and returns the nearest match,
    /// or null once the root is passed without one; a null object also yields null.
    /// </summary>
    public static T GetComponentInParents<T>(this GameObject go)
        where T : Component
    {
        if (go == null)
        {
            return default(T);
        }

        var ret = go.GetComponent<T>();
        if (ret == null)
        {
             Transform parent = go.transform.parent;
             while (parent != null && ret == null)
             {
                 ret = parent.gameObject.GetComponent<T>();
                 parent = parent.parent;
             }
        }

        return ret;
    }

    public static void SetPosition(this GameObject go, Vector3 pos)
    {
        go.transform.position = pos;
    }

    public static void SetlocalPosition(this GameObject go, Vector3 pos)
    {
        go.transform.localPosition = pos;
    }

    public static void SetlocalOneScale(this GameObject go)
    {
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Assigns transform.parent, which keeps the world position and adjusts the local position to
    /// match.
    /// </summary>
    public static void SetParent(this GameObject go, Transform parent)
    {
        go.transform.parent = parent;
    }

    public static Vector3 GetlocalPosition(this GameObject go)
    {
        return go.transform.localPosition;
    }
}
