/*
 * Stores a touch position and reports whether it fell on the object's left or right, with the
 * sides swapped when the ObjectManager's TurnFlag is set.
 */
using UnityEngine;

public class DecoMultiTouch : MonoBehaviour
{
    private Vector3 m_TouchPosition;
    private ObjectManager m_ObjectManager;

    /// <summary>
    /// Takes the ObjectManager from this same GameObject; IsTouchLeft depends on it.
    /// </summary>
    void Awake()
    {
        if (m_ObjectManager == null)
        {
            m_ObjectManager = transform.GetComponent<ObjectManager>();
        }
    }

    public void SetTouchPosition(Vector3 touchPosition)
    {
        Debug.Log("@@@ Point " + touchPosition);
        Debug.Log("@@@ Trans " + transform.localPosition);
        // The value is compared directly with transform.localPosition, so callers must pass it in
        // the same coordinate space.
        m_TouchPosition = touchPosition;
    }

    public bool IsTouchLeft()
    {
        // When turned, a touch to the right counts as left: with the object at x 10 and the touch
        // at x 12 this returns true, and false when not turned. Equal x returns false either way.
        if (m_ObjectManager.TurnFlag)
        {
            Vector3 localPos = transform.localPosition;
            if (localPos.x < m_TouchPosition.x)
            {
                Debug.Log("@@@ Left Object. " + m_ObjectManager.TurnFlag);
                return true;
            }
            else
            {
                Debug.Log("@@@ Right Object. " + m_ObjectManager.TurnFlag);
                return false;
            }
        }
        else
        {
            if (m_TouchPosition.x < transform.localPosition.x)
            {
                Debug.Log("@@@ Left Object. " + m_ObjectManager.TurnFlag);
                return true;
            }
            else
            {
                Debug.Log("@@@ Right Object. " + m_ObjectManager.TurnFlag);
                return false;
            }
        }
    }
}
