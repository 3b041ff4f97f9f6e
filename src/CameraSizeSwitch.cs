/*
 * Sets this camera's orthographic size from its pixel aspect ratio, on Awake and also every frame
 * when alwaysUpdate is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraSizeSwitch : MonoBehaviour {
    [SerializeField]
    float[] switchAspect = {1.34f};
    [SerializeField]
    float[] cameraSize = {400, 500};

    public bool alwaysUpdate = false;

    private void _Resize() {
        Camera myCamera = GetComponent<Camera>();
        if (myCamera == null) {
            return;
        }
        float aspect = (float)myCamera.pixelWidth/(float)myCamera.pixelHeight;

        float tmp = cameraSize[0];
        // The last threshold below the aspect wins, so cameraSize needs one entry more than
        // switchAspect; 1024x768 (1.33) gives 400.
        for (int i=0; i < switchAspect.Length; i++) {
            if (switchAspect[i] < aspect) {
                tmp = cameraSize[i+1];
            }
        }
   
        GetComponent<Camera>().orthographicSize = tmp;
    }

    void Awake() {
        _Resize();
    }

    void Update() {
        if (alwaysUpdate) {
            _Resize();
        }
    }
}
