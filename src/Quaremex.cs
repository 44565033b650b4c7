using UnityEngine;

/// <summary>
/// Tagged logging through UnityEngine.Debug: messages are written as "[tag] message".
/// </summary>
public static class Quaremex
{
    public static void LogWarningFormat(string tag, string format, params object[] args)
    {
        Debug.LogWarning("[" + tag + "] " + string.Format(format, args));
    }

    public static void LogErrorFormat(string tag, string format, params object[] args)
    {
        Debug.LogError("[" + tag + "] " + string.Format(format, args));
    }
}
