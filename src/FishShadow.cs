using UnityEngine;

/// <summary>
/// The shadow of a fish swimming at a fishing point.
/// </summary>
public class FishShadow : MonoBehaviour
{
}
