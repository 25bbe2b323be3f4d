/*
 * Wraps a Unity Vector2 so assignments through Value notify an optional callback with the new
 * vector, and supplies Same for building a vector with equal components.
 */
using System;
using UnityEngine;

public class PGVector2
{
    Vector2 val;
    Action<Vector2> OnChangeCallBack;

    public PGVector2()
    {
        Initialize(Vector2.zero, null);
    }

    public PGVector2(Vector2 v)
    {
        Initialize(v, null);
    }

    public PGVector2(Action<Vector2> _OnChangeCallback)
    {
        Initialize(Vector2.zero, _OnChangeCallback);
    }

    public PGVector2(Vector2 v, Action<Vector2> _OnChangeCallback)
    {
        Initialize(v, _OnChangeCallback);
    }

    public Vector2 Value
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

    void Initialize(Vector2 v, Action<Vector2> _OnChangeCallback)
    {
        // Writes the field directly rather than through Value, so construction never fires a
        // callback.
        val = v;
        if (_OnChangeCallback != null)
        {
            OnChangeCallBack = _OnChangeCallback;
        }
    }

    ~PGVector2()
    {
        OnChangeCallBack = null;
    }

    /// <summary>
    /// For example, Same(3) returns (3, 3); needs no instance.
    /// </summary>
    public static Vector2 Same(float f)
    {
        return new Vector2(f, f);
    }


}
