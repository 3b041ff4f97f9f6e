/*
 * From Awake on, keeps this whole GameObject alive across scene loads.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
