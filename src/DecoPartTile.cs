using UnityEngine;

/// <summary>
/// Marks a decoration part that is laid on the ground as a tile.
/// </summary>
public class DecoPartTile : MonoBehaviour
{
}
