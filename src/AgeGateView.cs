/*
 * Groups string keys and a result enum with fixed values 0, 1 and 2 under one static class, so
 * callers share the same literals.
 */
using UnityEngine;

public static class AgeGateView
{
    public const string VIEW_CLOSED_ACTION = "CLOSED_ACTION";

    public const string CLOSE_ACTION_KEY = "CLOSE";
    public const string LOCATION_KEY = "LOCATION";
    public const string PARAMETER_KEY = "PARAMETER";
    public const string RESULT_KEY = "RESULT";
    public const string SUCCESS_ACTION_KEY = "SUCCESS";

    public enum eAgeGateResult
    {
        SUCCESS = 0,
        FAILED = 1,
        CANCELLED = 2
    }
}
