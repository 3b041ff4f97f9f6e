using UnityEngine;

/// <summary>
/// Lets star rocks appear around a rock while it is enabled.
/// </summary>
public class RockStarGenerator : MonoBehaviour
{
}
