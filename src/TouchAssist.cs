/*
 * Copies the game camera's orthographic size to this object's camera once, at Start, when both
 * cameras exist.
 */
using UnityEngine;

public class TouchAssist : MonoBehaviour
{
    private void Start()
    {
        Camera sInstance = null;
        Camera component = null;
        if (TouchController.sInstance != null)
        {
            sInstance = TouchController.sInstance.m_GameCamera;
        }
        component = base.GetComponent<Camera>();
        if ((sInstance != null) && (component != null))
        {
            component.orthographicSize = sInstance.orthographicSize;
        }
    }

    private void Update()
    {
    }
}
