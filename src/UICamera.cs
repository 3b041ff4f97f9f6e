/*
 * Publishes this object's Camera through static Get from Awake, clearing it on destroy.
 */
using UnityEngine;

public class UICamera : MonoBehaviour {

	static Camera this_;

	static public Camera Get()
	{
		return this_;
	}
	
	public void Awake()
	{
        this_ = this.GetComponent<Camera>();
	}

	void OnDestroy()
	{
		this_ = null;
	}
}
