using UnityEngine;

/// <summary>
/// Rubies that fly to the ruby counter.
/// </summary>
public class UIGetRubyAnimation : MonoBehaviour
{
}
