/*
 * Assign-if-changed helpers: each writes the new value through the ref only when it differs from
 * the current one and returns whether it wrote, so a caller can skip follow-up work on a no-op
 * set.
 */
using System;
using UnityEngine;

internal static class SetPropertyUtilityExt
{
    public static bool SetColor(ref Color currentValue, Color newValue)
    {
        // Compares all four channels with exact float equality, so any tiny difference counts as a
        // change.
        if ((currentValue.r == newValue.r) && (currentValue.g == newValue.g) && (currentValue.b == newValue.b) && (currentValue.a == newValue.a))
        {
            return false;
        }
        currentValue = newValue;
        return true;
    }

    public static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
    {
        if (currentValue.Equals(newValue))
        {
            return false;
        }
        currentValue = newValue;
        return true;
    }

    public static bool SetClass<T>(ref T currentValue, T newValue) where T : class
    {
        // Two nulls count as equal; a null current with a non-null new value is a change, and
        // otherwise the current object's Equals decides.
        if (((currentValue == null) && (newValue == null)) || ((currentValue != null) && currentValue.Equals(newValue)))
        {
            return false;
        }
        currentValue = newValue;
        return true;
    }
}
