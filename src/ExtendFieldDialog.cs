using UnityEngine;

/// <summary>
/// Offers to extend a field tile ("DialogExtendField").
/// </summary>
public class ExtendFieldDialog : DialogBase
{
	public void SetManager(ExtendFieldManager extend)
	{
		throw new System.NotImplementedException();
	}
}
