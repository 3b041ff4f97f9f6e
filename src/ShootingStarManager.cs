using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shooting stars on the title screen: while emit is on a star crosses the sky every m_Interval
/// seconds; a tap makes them all burst.
/// </summary>
public class ShootingStarManager : MonoBehaviour
{
	/// <summary>
	/// True while new stars are emitted.
	/// </summary>
	public bool emit = true;
	/// <summary>
	/// Prefab of one star.
	/// </summary>
	public GameObject m_Star;
	public float m_Interval = 2f;
	public float m_Speed = 200f;
	public float m_LifeTime = 3f;

	readonly List<GameObject> m_Stars = new List<GameObject>();
	float m_Time;

	void Update()
	{
		m_Stars.RemoveAll(s => s == null);
		foreach (GameObject star in m_Stars)
		{
			star.transform.localPosition += new Vector3(-1f, -0.5f, 0f) * m_Speed * Time.deltaTime;
		}
		if (!emit || m_Star == null)
		{
			return;
		}
		m_Time += Time.deltaTime;
		if (m_Time < m_Interval)
		{
			return;
		}
		m_Time = 0f;
		GameObject obj = (GameObject)Instantiate(m_Star);
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(Random.Range(-200f, 300f), Random.Range(100f, 300f), 0f);
		m_Stars.Add(obj);
		Destroy(obj, m_LifeTime);
	}

	/// <summary>
	/// Taps every star on screen: each bursts and is gone.
	/// </summary>
	public void AllStarTap()
	{
		foreach (GameObject star in m_Stars)
		{
			if (star == null)
			{
				continue;
			}
			Animation anime = star.GetComponent<Animation>();
			if (anime != null && anime["Tap"] != null)
			{
				anime.Play("Tap");
				Destroy(star, anime["Tap"].length);
			}
			else
			{
				Destroy(star);
			}
		}
		m_Stars.Clear();
	}
}
