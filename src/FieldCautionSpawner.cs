using UnityEngine;

/// <summary>
/// A field object that shows a caution text when tapped. A tap on it is not a field object tap.
/// </summary>
public class FieldCautionSpawner : MonoBehaviour
{
}
