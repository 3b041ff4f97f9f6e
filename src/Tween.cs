using System;
using UnityEngine;

/// <summary>
/// Easing functions (start, end, rate 0..1).
/// </summary>
public class Tween
{
	public delegate Vector3 EasingFunctionVector3(Vector3 start, Vector3 end, float rate);

	public static EasingFunctionVector3 GetEasingFunctionVector3(iTween.EaseType type)
	{
		throw new NotImplementedException();
	}

	public static Vector2 easeInOutQuad(Vector2 start, Vector2 end, float rate)
	{
		throw new NotImplementedException();
	}

	public static float easeOutCubic(float start, float end, float rate)
	{
		throw new NotImplementedException();
	}
}
