using UnityEngine;

/// <summary>
/// A balloon flying over the field. A tap on it is not a field object tap.
/// </summary>
public class BalloonAnimationManager : MonoBehaviour
{
}
