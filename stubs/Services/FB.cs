// Stand-in for the Facebook SDK's analytics: every event is written to the console.
using UnityEngine;

namespace Facebook.Unity {
	public static class FB {
		public static bool IsInitialized => true;
		public static void LogAppEvent(string logEvent) => Debug.Log("FB event: " + logEvent);
	}
}
