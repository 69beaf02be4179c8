// Stand-in for Unity's Debug: every line goes to Host.Log (and to the console when Host.Echo is set).

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Host.Write(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log("Warning: " + message); }
		public static void LogError(object message) { Log("Error: " + message); }
	}
}
