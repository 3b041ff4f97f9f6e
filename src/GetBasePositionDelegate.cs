using UnityEngine;

/// <summary>
/// Gives the base position a move is made from, read again each frame so the move follows a
/// moving object.
/// </summary>
public delegate Vector3 GetBasePositionDelegate();
