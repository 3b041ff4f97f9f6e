// Stands in for ex2D's exSpriteBase: a plane with colour, scale and shear.
using UnityEngine;

public class exSpriteBase : exPlane
{
	public Color color = Color.white;
	public Vector2 scale = Vector2.one;
	public Vector2 shear = Vector2.zero;

	// Flipped horizontally when the x scale is negative (ex2D flips by negating scale.x).
	public bool isHFlipped { get { return scale.x < 0f; } }
}
