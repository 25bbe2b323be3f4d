/*
 * Wraps a float so each write through Value reports the new value to an optional callback; every
 * constructor goes through Initialize.
 */
using System;

public class PGFloat
{
    float val;
    Action<float> OnChangeCallback;

    public PGFloat()
    {
        Initialize(0, null);
    }

    public PGFloat(float i)
    {
        Initialize(i, null);
    }

    public PGFloat(Action<float> _OnChangeCallback)
    {
        Initialize(0, _OnChangeCallback);
    }

    public PGFloat(float i, Action<float> _OnChangeCallback)
    {
        Initialize(i, _OnChangeCallback);
    }

    public float Value
    {
        get
        {
            return val;
        }
        // Fires on every assignment, including one that stores the same value again.
        set
        {
            val = value;
            if (OnChangeCallback != null)
            {
                OnChangeCallback(value);
            }
        }
    }

    void Initialize(float i, Action<float> _OnChangeCallback)
    {
        // Runs before the callback is stored, so construction never triggers it.
        Value = i;
        if (_OnChangeCallback != null)
        {
            OnChangeCallback = _OnChangeCallback;
        }
    }

    ~PGFloat()
    {
        OnChangeCallback = null;
    }
}
