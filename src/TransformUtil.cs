using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Transform helpers.
/// </summary>
public class TransformUtil
{
	/// <summary>
	/// Every transform below the given one, at any depth (depth first; the given one is not included).
	/// </summary>
	public static IEnumerable<Transform> FindChildRecursive(Transform parent)
	{
		foreach (Transform child in parent)
		{
			yield return child;
			foreach (Transform grandChild in FindChildRecursive(child))
			{
				yield return grandChild;
			}
		}
	}
}
