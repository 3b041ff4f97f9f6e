using UnityEngine;

/// <summary>
/// A hint about fishing rods ("DialogRodHint").
/// </summary>
public class RodHintDialog : DialogBase
{
	public void Setup(RodHintType type)
	{
		throw new System.NotImplementedException();
	}
}
