/// <summary>
/// The game's log, written through UnityEngine.Debug.
/// </summary>
public static class Log {

	/// <summary>
	/// Debug, info and warning differ only in their prefix; all three go through Debug.Log, so
	/// Unity shows them at the same level.
	/// </summary>
	public static void debug(object message) {
		UnityEngine.Debug.Log("[debug] "+message);
	}

	public static void info(object message) {
		UnityEngine.Debug.Log("[info] "+message);
	}

	public static void warning(object message) {
		UnityEngine.Debug.Log("[warning] "+message);
	}

	public static void error(object message,System.Exception e) {
		// With a null e only the message is logged.
		UnityEngine.Debug.LogError("[error] "+message+(e!=null?"\n"+e:""));
	}
}
