// Stand-in for Unity's MonoBehaviour, coroutines and yield instructions (engine not available here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, on;
		internal Host.Methods m;
		internal Host.Methods M => m ??= Host.Methods.Of(GetType());

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.invokes.Add(new Host.Timer { b = this, method = methodName, due = Time.time + time, rate = repeatRate });
		public bool IsInvoking(string methodName) => Host.invokes.Exists(t => ReferenceEquals(t.b, this) && t.method == methodName);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (destroyed || !go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			Host.coroutines.Add(co);
			co.Advance();
			return co;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in Host.coroutines) if (ReferenceEquals(c.owner, this) && c.stack.Contains(routine)) c.done = true; }

		public static void print(object message) => Debug.Log(message);
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;

		// Runs until the next yield that waits; nested enumerators run in place.
		internal void Advance()
		{
			while (!done && stack.Count > 0)
			{
				var e = stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (System.Exception ex) { Host.Report(ex); done = true; return; }
				if (!more) { stack.Pop(); continue; }
				wait = e.Current;
				if (wait is IEnumerator nested) { stack.Push(nested); continue; }
				if (wait is WaitForSeconds w) until = Time.time + w.seconds;
				frame = Time.frameCount;
				return;
			}
			done = true;
		}

		internal bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || frame >= Time.frameCount) return false;
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is Coroutine c) return c.done;
			return true;
		}
	}
}
