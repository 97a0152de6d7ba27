using UnityEngine;

namespace PM.Utils {
	public static class PMLogger {
		/// <summary>
		/// Callers check it before building their message, so nothing is logged while it is off.
		/// </summary>
		public static bool DEBUG = false;

		public static void Log(string message) {
			Debug.Log(message);
		}

		public static void Log(string message, Object context) {
			Debug.Log(message, context);
		}
	}
}
