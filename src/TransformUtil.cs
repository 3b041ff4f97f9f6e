using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Transform helpers.
/// </summary>
public class TransformUtil
{
	/// <summary>
	/// Every transform below the given one, at any depth.
	/// </summary>
	public static IEnumerable<Transform> FindChildRecursive(Transform parent)
	{
		throw new NotImplementedException();
	}
}
