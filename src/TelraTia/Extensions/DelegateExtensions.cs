/*
 * Extension helpers that call a one- or two-argument Action, skipping the call when the delegate
 * is null.
 */
namespace TelraTia.Extensions
{
    using System;

    /// <summary>
    /// Invoke only when there is a listener.
    /// </summary>
    public static class DelegateExtensions
    {
        public static void SafeInvoke<T>(this Action<T> self, T arg)
        {
            // A delegate with no subscribers is null, so this check is all that is needed.
            if (self != null)
            {
                self(arg);
            }
        }

        public static void SafeInvoke<T1, T2>(this Action<T1, T2> self, T1 arg1, T2 arg2)
        {
            if (self != null)
            {
                self(arg1, arg2);
            }
        }
    }
}
