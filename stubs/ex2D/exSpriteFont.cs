// Stands in for ex2D's exSpriteFont: a bitmap-font text with a top and bottom colour.
using UnityEngine;

public class exSpriteFont : exSpriteBase
{
	public string text = "";
	public Color topColor = Color.white;
	public Color botColor = Color.white;
}
