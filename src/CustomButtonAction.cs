/*
 * Base for button behaviours; subclasses define the reaction to a touch.
 */
using UnityEngine;

public abstract class CustomButtonAction : MonoBehaviour
{

    public abstract void OnTouched(ButtonManager iButton);


}
