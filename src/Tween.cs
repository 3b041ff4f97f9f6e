/*
 * Computes eased values between a start and an end. Ease maps a rate to curve progress for an
 * iTween ease type, and the public helpers feed that progress into an unclamped lerp.
 * GetEasingFunctionVector3 returns a closure over the ease type, so one delegate can be reused for
 * every frame of a tween.
 */
using System;
using UnityEngine;

/// <summary>
/// Easing functions (start, end, rate 0..1), with the curves of iTween's ease types.
/// </summary>
public class Tween
{
	public delegate Vector3 EasingFunctionVector3(Vector3 start, Vector3 end, float rate);

	public static EasingFunctionVector3 GetEasingFunctionVector3(iTween.EaseType type)
	{
		// LerpUnclamped lets back, elastic and spring curves go past the end point, which a
		// clamped lerp would flatten.
		return (start, end, rate) => Vector3.LerpUnclamped(start, end, Ease(type, rate));
	}

	public static Vector2 easeInOutQuad(Vector2 start, Vector2 end, float rate)
	{
		return Vector2.LerpUnclamped(start, end, Ease(iTween.EaseType.easeInOutQuad, rate));
	}

	public static float easeOutCubic(float start, float end, float rate)
	{
		return Mathf.LerpUnclamped(start, end, Ease(iTween.EaseType.easeOutCubic, rate));
	}

	/// <summary>
	/// Progress of the curve at the rate (clamped to 0..1): 0 at the start, 1 at the end; spring, back,
	/// elastic and bounce go past the ends on the way, punch swings around the start and returns to it.
	/// </summary>
	static float Ease(iTween.EaseType type, float rate)
	{
		// Rates outside 0..1 hold the ends, so -0.2 eases as 0 and 1.5 as 1.
		float t = Mathf.Clamp01(rate);
		switch (type)
		{
		case iTween.EaseType.easeInQuad:		return In(t, 2);
		case iTween.EaseType.easeOutQuad:		return Out(t, 2);
		case iTween.EaseType.easeInOutQuad:		return InOut(t, 2);
		case iTween.EaseType.easeInCubic:		return In(t, 3);
		case iTween.EaseType.easeOutCubic:		return Out(t, 3);
		case iTween.EaseType.easeInOutCubic:	return InOut(t, 3);
		case iTween.EaseType.easeInQuart:		return In(t, 4);
		case iTween.EaseType.easeOutQuart:		return Out(t, 4);
		case iTween.EaseType.easeInOutQuart:	return InOut(t, 4);
		case iTween.EaseType.easeInQuint:		return In(t, 5);
		case iTween.EaseType.easeOutQuint:		return Out(t, 5);
		case iTween.EaseType.easeInOutQuint:	return InOut(t, 5);
		case iTween.EaseType.easeInSine:		return 1f - Mathf.Cos(t * Mathf.PI / 2f);
		case iTween.EaseType.easeOutSine:		return Mathf.Sin(t * Mathf.PI / 2f);
		case iTween.EaseType.easeInOutSine:		return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
		// The guard pins the start, because the formula alone gives 2^-10 (about 0.00098) at t 0
		// rather than 0.
		case iTween.EaseType.easeInExpo:		return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
		case iTween.EaseType.easeOutExpo:		return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		case iTween.EaseType.easeInOutExpo:
			// Returns exactly 0 or 1 at the ends, where the formulas are off by a small amount.
			if (t <= 0f || t >= 1f) return t;
			return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
		case iTween.EaseType.easeInCirc:		return 1f - Mathf.Sqrt(1f - t * t);
		case iTween.EaseType.easeOutCirc:		return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
		case iTween.EaseType.easeInOutCirc:
			return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - Mathf.Pow(-2f * t + 2f, 2f)) + 1f) / 2f;
		case iTween.EaseType.spring:
			// Gives 0 at t 0 and exactly 1 at t 1, since the sine term is scaled by (1 - t)^2.2.
			return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
		case iTween.EaseType.easeInBounce:		return 1f - Bounce(1f - t);
		case iTween.EaseType.easeOutBounce:		return Bounce(t);
		case iTween.EaseType.easeInOutBounce:
			return t < 0.5f ? (1f - Bounce(1f - 2f * t)) / 2f : (1f + Bounce(2f * t - 1f)) / 2f;
		// At t 1 this is 2.70158 - 1.70158 = 1. For small t the negative square term wins, so the
		// value dips below 0 first.
		case iTween.EaseType.easeInBack:		return BACK_C3 * t * t * t - BACK_C1 * t * t;
		case iTween.EaseType.easeOutBack:		return 1f + BACK_C3 * Mathf.Pow(t - 1f, 3f) + BACK_C1 * Mathf.Pow(t - 1f, 2f);
		case iTween.EaseType.easeInOutBack:
		{
			float c2 = BACK_C1 * 1.525f;
			return t < 0.5f
				? (Mathf.Pow(2f * t, 2f) * ((c2 + 1f) * 2f * t - c2)) / 2f
				: (Mathf.Pow(2f * t - 2f, 2f) * ((c2 + 1f) * (t * 2f - 2f) + c2) + 2f) / 2f;
		}
		case iTween.EaseType.easeInElastic:
			if (t <= 0f || t >= 1f) return t;
			// ELASTIC_C4 makes the sine repeat every 0.3 of t, since its argument grows by 10 × C4
			// per unit.
			return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * ELASTIC_C4);
		case iTween.EaseType.easeOutElastic:
			if (t <= 0f || t >= 1f) return t;
			return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * ELASTIC_C4) + 1f;
		case iTween.EaseType.easeInOutElastic:
		{
			if (t <= 0f || t >= 1f) return t;
			// c5 gives a period of 0.225 in t here, as the argument grows by 20 × c5 per unit.
			float c5 = (2f * Mathf.PI) / 4.5f;
			return t < 0.5f
				? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * c5)) / 2f
				: (Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * c5)) / 2f + 1f;
		}
		case iTween.EaseType.punch:
			// Punch starts and ends at 0 and swings with a period of 0.3 in t, shrinking as
			// 2^(-10t).
			if (t <= 0f || t >= 1f) return 0f;
			return Mathf.Pow(2f, -10f * t) * Mathf.Sin(t * (2f * Mathf.PI) / 0.3f);
		case iTween.EaseType.linear:
		default:
			return t;
		}
	}

	/// <summary>
	/// BACK_C3 is BACK_C1 plus 1 so that easeInBack reaches exactly 1 at t 1 and easeOutBack starts
	/// exactly at 0.
	/// </summary>
	const float BACK_C1 = 1.70158f;
	const float BACK_C3 = BACK_C1 + 1f;
	const float ELASTIC_C4 = (2f * Mathf.PI) / 3f;

	static float In(float t, float power) { return Mathf.Pow(t, power); }
	static float Out(float t, float power) { return 1f - Mathf.Pow(1f - t, power); }
	static float InOut(float t, float power)
	{
		// With power 2, t 0.25 gives 2 × 0.0625 = 0.125 and t 0.75 gives 1 - 0.5² / 2 = 0.875, and
		// both halves meet at 0.5.
		return t < 0.5f ? Mathf.Pow(2f, power - 1f) * Mathf.Pow(t, power) : 1f - Mathf.Pow(-2f * t + 2f, power) / 2f;
	}

	static float Bounce(float t)
	{
		// Uses four parabolas split at 1, 2 and 2.5 over 2.75. At t 1 the last one gives 7.5625 ×
		// (0.125 / 2.75)² + 0.984375 = 0.015625 + 0.984375 = 1.
		const float n1 = 7.5625f, d1 = 2.75f;
		if (t < 1f / d1) return n1 * t * t;
		if (t < 2f / d1) { t -= 1.5f / d1; return n1 * t * t + 0.75f; }
		if (t < 2.5f / d1) { t -= 2.25f / d1; return n1 * t * t + 0.9375f; }
		t -= 2.625f / d1;
		return n1 * t * t + 0.984375f;
	}
}
