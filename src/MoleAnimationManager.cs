using UnityEngine;

/// <summary>
/// A mole that came up on a map cell.
/// </summary>
public class MoleAnimationManager : MonoBehaviour
{
	public int m_MapId;
}
