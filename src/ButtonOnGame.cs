/*
 * Passes a touch position to a named method on a configured object through SendMessage, then plays
 * an optional tap animation.
 */
using UnityEngine;

public class ButtonOnGame : MonoBehaviour {
    public enum TouchType
    {
        Begin,
        Ended
    }

    [SerializeField]
    private GameObject callbackObject;
    [SerializeField]
    private string method;
    [SerializeField]
    public TouchType touchType = TouchType.Ended;
    [SerializeField]
    private AnimationClip tapAnimationClip;
    [SerializeField]
    private Animation animationObj;

    public void Touch(Vector3 inputPosition)
    { 
        // With no target object or no method name, nothing happens and the animation is skipped as
        // well.
        if(callbackObject == null || string.IsNullOrEmpty(method))
        {
            return;
        }

        callbackObject.SendMessage(method, inputPosition);
        // The clip only plays when the Animation component has a state under the clip's name;
        // otherwise the message is still sent but playback is skipped.
        if(tapAnimationClip!=null &&
           animationObj!=null && 
           animationObj[tapAnimationClip.name] != null)
        {
            animationObj.Play(tapAnimationClip.name);
        }      
    }
}
