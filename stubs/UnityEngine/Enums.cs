// Stand-in for the Unity engine: the engine's small enumerations.
namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	/// <summary>
	/// Holds only some of Unity's platforms.
	/// </summary>
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }
	/// <summary>
	/// Holds only some of Unity's key codes.
	/// </summary>
	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325 }
}
