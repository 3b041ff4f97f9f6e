/*
 * Plain data holder for a colour and a root object, set in the inspector.
 */
using UnityEngine;

public class ColorSetting : MonoBehaviour
{
    public Color m_color;
    public GameObject m_RootObject;
}
