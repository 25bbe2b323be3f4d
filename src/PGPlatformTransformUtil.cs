/*
 * Each time it is enabled on the chosen platform, moves a Transform by setting, adding or
 * subtracting Vector on its local or world position.
 */
using UnityEngine;

public class PGPlatformTransformUtil : MonoBehaviour
{
    public RuntimePlatform Platform;
    public Transform TR;
    public ePlatformTransformActions action;
    public Vector3 Vector;
    /// <summary>
    /// True applies Vector in the parent's space through localPosition; false uses world position.
    /// </summary>
    public bool isLocal = true;

    public PGPlatformTransformUtil()
    {
    }

    void OnEnable()
    {
        if (Application.platform == Platform && TR != null)
        {
            UpdateTR();
        }
    }

    private void UpdateTR()
    {
        switch (action)
        {
            case ePlatformTransformActions.Set:
                if (isLocal)
                    TR.localPosition = Vector;
                else
                    TR.position = Vector;

                break;
            // Add and Sub run on every enable, so toggling the object off and on repeats the
            // shift; for example, (0,1,0) applied twice moves it up 2 on Y.
            case ePlatformTransformActions.Add:
                if (isLocal)
                    TR.localPosition += Vector;
                else
                    TR.position += Vector;
                break;
            case ePlatformTransformActions.Sub:
                if (isLocal)
                    TR.localPosition -= Vector;
                else
                    TR.position -= Vector;
                break;
            default:
                break;
        }
    }
}
