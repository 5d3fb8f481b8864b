/*
 * Sets the camera's aspect to 827 by 490, about 1.69, on every frame in fullscreen, in the editor
 * as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraAspect : MonoBehaviour
{
    private int originalWidth = 827;
    private int originalHeight = 490;

    void LateUpdate()
    {
        if (Screen.fullScreen)
            camera.aspect = (float)originalWidth / (float)originalHeight;
    }
}
