// Stand-in for Unity's Debug: every line goes to Host.Log (and to the console when Host.Echo is set).
using System;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
		public static void LogException(Exception exception) { Host.Fail(exception); }
	}
}
