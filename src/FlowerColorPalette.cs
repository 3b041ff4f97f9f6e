using UnityEngine;

/// <summary>
/// Shows the colours a flower of the processing facility can take.
/// </summary>
public class FlowerColorPalette : MonoBehaviour
{
}
