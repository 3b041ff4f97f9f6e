using UnityEngine;

/// <summary>
/// Scene-wide single instance of a component, reached as EL_Singleton&lt;T&gt;.GetInstance(): the same
/// instance and life cycle as Singleton&lt;T&gt;.I.
/// </summary>
public class EL_Singleton<T> : Singleton<T> where T : MonoBehaviour
{
	public static T GetInstance()
	{
		return I;
	}
}
