using UnityEngine;

/// <summary>
/// The number pad for typing an invite code.
/// </summary>
public class NumberCode : MonoBehaviour
{
	public void initCode()
	{
		throw new System.NotImplementedException();
	}

	public void Clear()
	{
		throw new System.NotImplementedException();
	}

	public string GetText()
	{
		throw new System.NotImplementedException();
	}
}
