// Stand-in for Unity's MonoBehaviour: coroutines, Invoke, and the yield instructions.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled, visible;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator e = Engine.CallForResult(this, methodName, value) as IEnumerator;
			if (e == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, e, methodName);
		}
		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.Started(routine));
		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public bool IsInvoking() => Engine.invokes.Exists(i => i.owner == this);
		public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.method == methodName);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object waitFor;        // what the last yield returned
		internal int yieldFrame;        // frame of that yield
		internal float waitUntil;       // for WaitForSeconds (scaled or real time)
		internal bool done;
		IEnumerator first;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName) { this.owner = owner; this.methodName = methodName; first = routine; stack.Push(routine); }
		internal bool Started(IEnumerator e) => first == e;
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
		public bool allowSceneActivation { get; set; } = true;
	}
}
