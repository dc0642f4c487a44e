// Stand-in for the Unity engine: the log, written to Console.Out and kept in Engine.log.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write(LogType.Log, message); }
		/// <summary>
		/// The context argument is ignored here; Unity uses it to link the message to that object
		/// in the editor.
		/// </summary>
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }

		static void Write(LogType type, object message)
		{
			string text = (type == LogType.Exception ? "Error" : type.ToString()) + ": " + (message == null ? "Null" : message.ToString());
			lock (Engine.log) Engine.log.Add(text);
			if (Engine.echo) Console.Out.WriteLine(text);
			if (Engine.onLog != null) Engine.onLog(type, text);
		}
	}
}
