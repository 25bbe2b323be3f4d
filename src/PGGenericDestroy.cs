/*
 * Destroys a target GameObject after a set time, or once its position or scale passes per-axis
 * limits. Awake chooses the target (this transform when Self is set, otherwise the assigned _tr),
 * Start schedules the timed destroy, and FixedUpdate tests the enabled axes. Any one enabled axis
 * passing its limit is enough.
 */
using UnityEngine;


public class PGGenericDestroy : MonoBehaviour
{
    public bool Self = false;
    public Transform _tr;

    public bool DestroyByTime = false;
    public bool DestroyByScale = false;
    public bool DestroyByPosition = false;

    /// <summary>
    /// Delay in seconds for the timed destroy, read only at Start and only when DestroyByTime is
    /// set.
    /// </summary>
    public float TimeSecond;
    public bool bPos_X;
    public bool bPos_Y;
    public bool bPos_Z;
    public bool isLocalPos;
    public float Pos_X;
    public float Pos_Y;
    public float Pos_Z;

    public bool bSca_X;
    public bool bSca_Y;
    public bool bSca_Z;
    public float Sca_X;
    public float Sca_Y;
    public float Sca_Z;

    void Awake()
    {
        if (Self)
            _tr = transform;
        else if (_tr == null)
        {
            Debug.LogError("PGGenericDestroy: transform is null!");
        }
    }

    void Start()
    {
        if (DestroyByTime)
            Destroy(_tr.gameObject, TimeSecond);
    }

    void FixedUpdate()
    {
        // Tests run only in fixed steps that fall on a frame whose count is a multiple of 10, so a
        // limit can be passed for several frames before it is noticed, and a frame with several
        // fixed steps tests each time.
        if (Time.frameCount % 10 == 0)
        {
            if (DestroyByPosition)
            {
                if (bPos_X)
                {
                    if (isLocalPos)
                    {
                        // Position limits compare the absolute coordinate: Pos_X 5 destroys at x 5
                        // or x -5, in local or world space as isLocalPos selects.
                        if (Mathf.Abs(_tr.localPosition.x) >= Pos_X)
                        {
                            Destroy(_tr.gameObject);
                        }
                    }
                    else
                    {
                        if (Mathf.Abs(_tr.position.x) >= Pos_X)
                        {
                            Destroy(_tr.gameObject);
                        }
                    }
                }
                if (bPos_Y)
                {
                    if (isLocalPos)
                    {
                        if (Mathf.Abs(_tr.localPosition.y) >= Pos_Y)
                        {
                            Destroy(_tr.gameObject);
                        }
                    }
                    else
                    {
                        if (Mathf.Abs(_tr.position.y) >= Pos_Y)
                        {
                            Destroy(_tr.gameObject);
                        }
                    }
                }
                if (bPos_Z)
                {
                    if (isLocalPos)
                    {
                        if (Mathf.Abs(_tr.localPosition.z) >= Pos_Z)
                        {
                            Destroy(_tr.gameObject);
                        }
                    }
                    else
                    {
                        if (Mathf.Abs(_tr.position.z) >= Pos_Z)
                        {
                            Destroy(_tr.gameObject);
                        }
                    }
                }
            }
            if (DestroyByScale)
            {
                if (bSca_X)
                {
                    // Scale limits compare the signed value, so a negative scale never passes a
                    // positive limit.
                    if (_tr.localScale.x >= Sca_X)
                    {
                        Destroy(_tr.gameObject);
                    }
                }
                if (bSca_Y)
                {
                    if (_tr.localScale.y >= Sca_Y)
                    {
                        Destroy(_tr.gameObject);
                    }
                }
                if (bSca_Z)
                {
                    if (_tr.localScale.z >= Sca_Z)
                    {
                        Destroy(_tr.gameObject);
                    }
                }
            }
        }

    }
}
