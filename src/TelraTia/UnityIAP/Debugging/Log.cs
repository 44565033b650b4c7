/*
 * Writes Unity IAP messages through Debudge under one tag. Info formats only when arguments are
 * given, so text containing braces is logged unchanged when it has no arguments.
 */
using System;

namespace TelraTia.UnityIAP.Debugging
{
	public static class Log
	{
		private const string DEBUDGE_TAG = "UnityIAP";

		public static void Info(string format, params object[] args)
		{
			Debudge.Log(DEBUDGE_TAG, args.Length > 0 ? string.Format(format, args) : format);
		}

		public static void Error(string message)
		{
			Debudge.LogError(DEBUDGE_TAG, message);
		}

		public static void Exception(string message)
		{
			Debudge.LogException(new InvalidOperationException(message));
		}
	}
}
