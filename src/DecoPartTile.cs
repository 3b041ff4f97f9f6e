using UnityEngine;

/// <summary>
/// Marks a decoration part that is laid on the ground as a tile (it takes the tile layer of its
/// cell, MapController.SetObjectType).
/// </summary>
public class DecoPartTile : MonoBehaviour
{
}
