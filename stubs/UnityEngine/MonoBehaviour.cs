// Stand-in for Unity's MonoBehaviour: coroutines, Invoke, and the yield instructions.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled, visible;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName)
		{
			IEnumerator e = Engine.CallForResult(this, methodName) as IEnumerator;
			if (e == null) { Debug.LogError("StartCoroutine: no coroutine " + methodName); return null; }
			return Engine.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object waitFor;        // what the last yield returned
		internal int yieldFrame;        // frame of that yield
		internal float waitUntil;       // for WaitForSeconds
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName) { this.owner = owner; this.methodName = methodName; stack.Push(routine); }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
