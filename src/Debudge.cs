/*
 * Wraps Unity's Debug and prefixes each message with its tag in brackets. The format variants run
 * string.Format before tagging, and the untagged LogError and LogException pass their input
 * straight through.
 */
using System;
using UnityEngine;

/// <summary>
/// Tagged logging through UnityEngine.Debug: messages are written as "[tag] message".
/// </summary>
public static class Debudge
{
    public static void Log(string tag, string message)
    {
        Debug.Log(Tagged(tag, message));
    }

    public static void LogWarning(string tag, string message)
    {
        Debug.LogWarning(Tagged(tag, message));
    }

    public static void LogWarningFormat(string tag, string format, params object[] args)
    {
        // string.Format throws FormatException when the format refers to more arguments than are
        // given, and then nothing is logged.
        Debug.LogWarning(Tagged(tag, string.Format(format, args)));
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    public static void LogError(string tag, string message)
    {
        Debug.LogError(Tagged(tag, message));
    }

    public static void LogErrorFormat(string tag, string format, params object[] args)
    {
        Debug.LogError(Tagged(tag, string.Format(format, args)));
    }

    public static void LogException(Exception exception)
    {
        Debug.LogException(exception);
    }

    private static string Tagged(string tag, string message)
    {
        // A null tag gives "[] message", because concatenation treats null as empty.
        return "[" + tag + "] " + message;
    }
}
