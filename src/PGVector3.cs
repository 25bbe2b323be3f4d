/*
 * Wraps a Unity Vector3 so each assignment through Value notifies an optional callback, with a
 * static Same helper that fills all three components from one float.
 */
using System;
using UnityEngine;

public class PGVector3
{
    Vector3 val;
    Action<Vector3> OnChangeCallBack;

    public PGVector3()
    {
        Initialize(Vector3.zero, null);
    }

    public PGVector3(Vector3 v)
    {
        Initialize(v, null);
    }

    public PGVector3(Action<Vector3> _OnChangeCallback)
    {
        Initialize(Vector3.zero, _OnChangeCallback);
    }

    public PGVector3(Vector3 v, Action<Vector3> _OnChangeCallback)
    {
        Initialize(v, _OnChangeCallback);
    }
    public Vector3 Value
    {
        get
        {
            return val;
        }
        // No equality check: assigning the current vector again still invokes the callback.
        set
        {
            val = value;
            if (OnChangeCallBack != null)
            {
                OnChangeCallBack(value);
            }
        }
    }
    void Initialize(Vector3 v, Action<Vector3> _OnChangeCallback)
    {
        // Bypasses the Value setter, so no callback runs during construction.
        val = v;
        if (_OnChangeCallback != null)
        {
            OnChangeCallBack = _OnChangeCallback;
        }
    }

    ~PGVector3()
    {
        OnChangeCallBack = null;
    }

    /// <summary>
    /// Same(1.5f) yields (1.5, 1.5, 1.5).
    /// </summary>
    public static Vector3 Same(float f)
    {
        return new Vector3(f, f, f);
    }
}
