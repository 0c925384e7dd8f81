/*
 * Makes the attached camera render a depth texture, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(Camera))]
public class EnableCamDepthInForward : MonoBehaviour {
    private void Start() {
        // Any mode other than None is left as it is.
        if (GetComponent<Camera>().depthTextureMode == DepthTextureMode.None) {
            GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
        }
    }
}
