/*
 * Holds timing values, a star start position and a goal transform; Start and Update are empty.
 */
using UnityEngine;

public class HurtMove : MonoBehaviour
{
	private float m_DeltaTime;

	private float m_AddTime;

	private float m_AddTimeLimit;

	private bool m_DisableFlag;

	public Vector3 m_UIStarFirstPos;

	public Transform m_UIGoalObject;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
