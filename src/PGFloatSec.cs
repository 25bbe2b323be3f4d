/*
 * Holds a float shifted by a random per-instance offset; Value adds the offset on write, subtracts
 * it on read, and passes the unshifted value to an optional callback.
 */
using System;

public class PGFloatSec
{
    float sign;
    float val;
    Action<float> OnChangeCallback;

    public PGFloatSec()
    {
        Initialize(0, null);
    }

    public PGFloatSec(float i)
    {
        Initialize(i, null);
    }

    public PGFloatSec(Action<float> _OnChangeCallback)
    {
        Initialize(0, _OnChangeCallback);
    }

    public PGFloatSec(float i, Action<float> _OnChangeCallback)
    {
        Initialize(i, _OnChangeCallback);
    }

    public float Value
    {
        get
        {
            return val - sign;
        }
        set
        {
            val = value + sign;
            if (OnChangeCallback != null)
            {
                OnChangeCallback(value);
            }
        }
    }

    void Initialize(float i, Action<float> _OnChangeCallback)
    {
        Random rand = new Random();
        // Set before the Value write below, which already adds it; Next excludes its upper bound,
        // so the offset is an integer from 1234 to 9998.
        sign = rand.Next(1234, 9999);

        Value = i;
        if (_OnChangeCallback != null)
        {
            OnChangeCallback = _OnChangeCallback;
        }
    }

    ~PGFloatSec()
    {
        OnChangeCallback = null;
    }
}
