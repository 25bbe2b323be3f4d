using UnityEngine;
using System;

#if UNITY_TVOS
[RequireComponent(typeof(TVOS_InputManager))]
#endif
public class PGTVOSGestureRecognizer : MonoBehaviour
{
    public bool EnableAccelerometer;
    public bool EnableGyro;
    public bool Enable8DirectionSwipe;

    public bool DetectMenuButtonPress = true;

	public bool EnableSwipeDetection = true;
	public bool EnableRemoteButtonsDetection = true;
	public bool EnableTapDetection = true;
	
	public float SwipeDetectThreshold = 0.9f;


    public event Action<Vector3> OnTapBegin;

    public event Action<Vector3> OnTapStay;

    public event Action OnTapEnd;

    public event Action<eUIDirection> OnSwipe;

    public event Action<eTVOSButtons> OnButtonClick;

    public event Action<Vector3> OnAccelerometer;

    public event Action<Vector3> OnGyro;

    private float swipeDelta = 0f;

    public float SwipeX;
    public float SwipeY;

    private float lastMinX;
    private float lastMaxX;

    private float lastMinY;
    private float lastMaxY;

    private bool gyroValueReseted;
    private bool accValueReseted;

    private bool swipecrossrec = false;

    private eUIDirection lastDir;

    private bool touchDet = false;
	
	private bool swipeDet = true;

    public float _SwipeDetectThreshold
    {
        get
        {
            return Mathf.Clamp(swipeDelta + SwipeDetectThreshold, -1f, 1f);
        }
    }

    public static PGTVOSGestureRecognizer inst = null;

    void Awake()
    {
        inst = this;
    }

    void OnDestroy()
    {
        inst = null;
    }
 

}
