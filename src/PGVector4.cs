/*
 * Wraps a Unity Vector4 so writes through Value pass the new vector to an optional callback, and a
 * static Same helper builds a vector from a single float.
 */
using System;
using UnityEngine;

public class PGVector4
{
    Vector4 val;
    Action<Vector4> OnChangeCallBack;

    public PGVector4()
    {
        Initialize(Vector4.zero, null);
    }

    public PGVector4(Vector4 v)
    {
        Initialize(v, null);
    }

    public PGVector4(Action<Vector4> _OnChangeCallback)
    {
        Initialize(Vector4.zero, _OnChangeCallback);
    }

    public PGVector4(Vector4 v, Action<Vector4> _OnChangeCallback)
    {
        Initialize(v, _OnChangeCallback);
    }



    public Vector4 Value
    {
        get
        {
            return val;
        }
        set
        {
            val = value;
            if (OnChangeCallBack != null)
            {
                OnChangeCallBack(value);
            }
        }
    }
    void Initialize(Vector4 v, Action<Vector4> _OnChangeCallback)
    {
        // Assigned directly, skipping the setter, so building an instance raises no notification.
        val = v;
        if (_OnChangeCallback != null)
        {
            OnChangeCallBack = _OnChangeCallback;
        }
    }

    /// <summary>
    /// Clears the callback reference when the instance is finalized.
    /// </summary>
    ~PGVector4()
    {
        OnChangeCallBack = null;
    }

    /// <summary>
    /// Same(0.5f) gives (0.5, 0.5, 0.5, 0.5).
    /// </summary>
    public static Vector4 Same(float f)
    {
        return new Vector4(f, f, f, f);
    }


}
