using UnityEngine;

/// <summary>
/// The event notice board on the field.
/// </summary>
public class EventBoard : MonoBehaviour
{
}
