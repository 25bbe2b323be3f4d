/*
 * Polls the screen size and, when it differs from the last stored size, raises OnScreenSizeChanged
 * with the new size and forces each assigned tk2d camera anchor to refresh its transform.
 */
using System;
using UnityEngine;

public class PGScreenResolutionManager : MonoBehaviour
{

    public static PGScreenResolutionManager inst = null;
    public static event Action<Vector2> OnScreenSizeChanged;
    private Vector2 CurrentScreenSize;
    private Vector2 LastScreenSize;

    public tk2dCameraAnchor[] tkCameraAnchors;

    private void Awake()
    {
        // The most recently awakened instance becomes the static reference.
        inst = this;
        CurrentScreenSize = new Vector2(Screen.width, Screen.height);
    }

    void FixedUpdate()
    {

        // Polls only when the frame count is a multiple of 25, such as frames 25 and 50;
        // FixedUpdate may run zero or several times in one frame.
        if (Time.frameCount % 25 == 0)
        {
            LastScreenSize = new Vector2(Screen.width, Screen.height);

            if (this.CurrentScreenSize != LastScreenSize)
            {
                this.CurrentScreenSize = LastScreenSize;

                if (OnScreenSizeChanged != null)
                {
                    OnScreenSizeChanged(this.CurrentScreenSize);
                }

                if (this.tkCameraAnchors.Length > 0)
                {
                    for (int i = 0; i < this.tkCameraAnchors.Length; i++)
                    {
                        if (this.tkCameraAnchors[i] != null)
                            this.tkCameraAnchors[i].ForceUpdateTransform();
                    }
                }
            }
        }
    }
}
