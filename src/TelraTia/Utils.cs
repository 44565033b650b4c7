namespace TelraTia
{
    /// <summary>
    /// The framework's device helpers, answered by the game's Utils.
    /// </summary>
    public static class Utils
    {
        public static string GetNativeApplicationVersion()
        {
            return global::Utils.GetNativeApplicationVersion();
        }

        public static double GetPreciseDeviceFreeSpace()
        {
            return global::Utils.GetPreciseDeviceFreeSpace();
        }

        /// <summary>
        /// Stands in for UnityEngine.Debug in files that alias it as Debug.
        /// </summary>
        public static class LogErrorUtility
        {
        }
    }
}
