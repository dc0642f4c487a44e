// Stand-in for the Unity engine: a running coroutine (a stack of IEnumerators and what it waits for).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitFor;
		internal float waitUntil;
		internal int readyFrame;
		internal bool done;

		internal bool Runs(IEnumerator e) { return stack.Contains(e); }
	}
}
