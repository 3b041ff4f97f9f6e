// Stands in for ex2D's exSpriteAnimClip: a named sprite animation of a given length.
using UnityEngine;

public class exSpriteAnimClip : ScriptableObject
{
	// Seconds at speed 1.
	public float length = 1f;
	// A looping clip plays until stopped; otherwise it stops at its end.
	public bool loop;
	public float speed = 1f;
}
