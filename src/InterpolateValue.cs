/*
 * GetValue dispatches to one curve. Note that the parameter order is end before start. Every curve
 * clamps t to 0..1 first, so values outside that range pin to start or end. The InOut cases split
 * at the midpoint: the first half runs the In curve to the halfway value at double rate, and the
 * second half runs the Out curve from there.
 */
using UnityEngine;

/// <summary>
/// Easing curves. Each returns the value at ratio t (0 to 1) going from start to end.
/// </summary>
public static class InterpolateValue
{
    public enum EaseType
    {
        Linear,
        QuadIn,
        QuadOut,
        QuadInOut,
        CubeIn,
        CubeOut,
        CubeInOut
    }

    public static float GetValue(EaseType easeType, float t, float end, float start)
    {
        switch (easeType)
        {
            case EaseType.QuadIn:
                return QuadIn(t, end, start);

            case EaseType.QuadOut:
                return QuadOut(t, end, start);

            case EaseType.QuadInOut:
                // For start 0 and end 10: at t 0.25, QuadIn(0.5, 5, 0) gives 1.25; at t 0.75,
                // QuadOut(0.5, 10, 5) gives 8.75.
                return t < 0.5f ? QuadIn(t * 2f, (start + end) * 0.5f, start) : QuadOut(t * 2f - 1f, end, (start + end) * 0.5f);

            case EaseType.CubeIn:
                return CubeIn(t, end, start);

            case EaseType.CubeOut:
                return CubeOut(t, end, start);

            case EaseType.CubeInOut:
                return t < 0.5f ? CubeIn(t * 2f, (start + end) * 0.5f, start) : CubeOut(t * 2f - 1f, end, (start + end) * 0.5f);

            // Linear and any value not listed above end up here.
            default:
                return Linear(t, end, start);
        }
    }

    public static float Linear(float t, float end, float start)
    {
        return start + (end - start) * Mathf.Clamp01(t);
    }

    public static float QuadIn(float t, float end, float start)
    {
        t = Mathf.Clamp01(t);
        return start + (end - start) * t * t;
    }

    public static float QuadOut(float t, float end, float start)
    {
        t = Mathf.Clamp01(t);
        // t*(2-t) equals 1-(1-t)^2, so at t 0.5 it gives 0.75.
        return start + (end - start) * t * (2f - t);
    }

    public static float CubeIn(float t, float end, float start)
    {
        t = Mathf.Clamp01(t);
        return start + (end - start) * t * t * t;
    }

    public static float CubeOut(float t, float end, float start)
    {
        // Shifting t by -1 gives (t-1)^3+1, which runs from 0 at t 0 to 1 at t 1; at t 0.5 it
        // gives 0.875.
        t = Mathf.Clamp01(t) - 1f;
        return start + (end - start) * (t * t * t + 1f);
    }
}
