// Stands in for ex2D's exSpriteBorder: a nine-slice sprite made from an exGUIBorder of an atlas.
using UnityEngine;

public class exSpriteBorder : exSpriteBase
{
	public exAtlas atlas;
	public exGUIBorder guiBorder;

	public void SetBorder(exGUIBorder _guiBorder, exAtlas _atlas)
	{
		guiBorder = _guiBorder;
		atlas = _atlas;
	}
}
