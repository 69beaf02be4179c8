// Stand-in for Unity Analytics: each custom event goes to the log as "Analytics: name {k=v, ...}".
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics {
	public enum AnalyticsResult { Ok }

	public static class Analytics {
		public static AnalyticsResult CustomEvent(string customEventName) { return CustomEvent(customEventName, new Dictionary<string, object>()); }
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData) {
			Host.Write("Analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)) + "}");
			return AnalyticsResult.Ok;
		}
	}
}
