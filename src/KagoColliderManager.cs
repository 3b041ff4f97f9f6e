/*
 * Switches one box collider on or off and registers the latest instance in a static field on
 * Awake.
 */
using UnityEngine;

public class KagoColliderManager : MonoBehaviour {

	public static KagoColliderManager sInstance;

	public BoxCollider	m_KagoCollider;

	// Use this for initialization
	void	Awake () {
		sInstance = this;
	}
	
	private void	ColliderOn()
	{
		m_KagoCollider.enabled = true;
	}

	private void	ColliderOff()
	{
		m_KagoCollider.enabled = false;
	}
}
