/*
 * Holds a character's position, rotation and optional direction; each constructor sets a subset,
 * leaving position zero, rotation 0 and direction null otherwise.
 */
using UnityEngine;

public class CharaTransform {
	public Vector3 position = Vector3.zero;
	public float rotate = 0.0f;
	public Character.DIRECTION? direction = null;
	public CharaTransform() {}
	public CharaTransform(Vector3 p) {
		position = p;
	}
	public CharaTransform(Vector3 p, float r) {
		position = p;
		rotate = r;
	}
	public CharaTransform(Vector3 p, float r, Character.DIRECTION d) {
		position = p;
		rotate = r;
		direction = d;
	}
	public CharaTransform(Vector3 p, Character.DIRECTION d) {
		position = p;
		direction = d;
	}
}
