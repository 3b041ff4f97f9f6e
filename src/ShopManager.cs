/*
 * Declares a Unity component that holds no state and defines no behavior.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour {
	
}
