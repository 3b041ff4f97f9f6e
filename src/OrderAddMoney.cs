using UnityEngine;

/// <summary>
/// The coins that fly to the HUD when an order is cleared (a part of the order dialog).
/// </summary>
public class OrderAddMoney : MonoBehaviour
{
	public static OrderAddMoney sInstance;

	/// <summary>
	/// Set once the order's money has been added.
	/// </summary>
	public bool m_AlreadyAddMoneyFlag = false;

	void Awake()
	{
		sInstance = this;
	}

	void OnDestroy()
	{
		if (sInstance == this) sInstance = null;
	}

	/// <summary>
	/// Plays the coins of a cleared order; the order's money has been added.
	/// </summary>
	public void Play()
	{
		m_AlreadyAddMoneyFlag = true;
		gameObject.SetActive(true);
		Animation anim = GetComponent<Animation>();
		if (anim != null && anim.GetClip("AddMoney") != null)
		{
			anim.Play("AddMoney");
		}
	}

	/// <summary>
	/// Stops the coins and forgets the cleared order.
	/// </summary>
	public void ResetAnimation()
	{
		m_AlreadyAddMoneyFlag = false;
		Animation anim = GetComponent<Animation>();
		if (anim != null)
		{
			anim.Stop();
		}
	}
}
