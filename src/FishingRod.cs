using UnityEngine;

/// <summary>
/// The rod a fishing cat holds: how far it bends, fixed or following the line, a transform or the
/// holder's animation.
/// </summary>
public class FishingRod : MonoBehaviour
{
	public enum MODE
	{
		Fixed,
		SyncLineLength,
		SyncTransform,
		SyncObjectAnimation,
	}

	public MODE Mode;
	public float FixedBend;
	/// <summary>
	/// The transform followed in SyncTransform mode (its z angle, a quarter turn is a full bend).
	/// </summary>
	public Transform m_SyncTarget;

	/// <summary>
	/// The bend, 0 (straight) to 1 (full).
	/// </summary>
	public float GetBend()
	{
		switch (Mode)
		{
			case MODE.SyncLineLength:
				// the line is taut while a fish fights
				return (FishingController.sInstance != null && FishingController.sInstance.m_State == FishingController.FishingState.FIGHT) ? 1f : FixedBend;
			case MODE.SyncTransform:
				return m_SyncTarget != null ? Mathf.Clamp01(Mathf.Abs(Mathf.DeltaAngle(0f, m_SyncTarget.localEulerAngles.z)) / 90f) : FixedBend;
			case MODE.SyncObjectAnimation:
				Animation anim = GetComponentInParent<Animation>();
				return (anim != null && anim.isPlaying) ? 1f : FixedBend;
			default:
				return FixedBend;
		}
	}
}
