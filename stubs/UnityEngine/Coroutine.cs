// Stand-in for the Unity engine (coroutines and yield instructions): not Unity's code. A coroutine
// runs at once up to its first yield, then resumes after Update once what it yielded is over;
// StartCoroutine gives null for a routine that ended before yielding.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public virtual void Reset() { }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> m_Predicate;

		public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }

		public override bool keepWaiting => m_Predicate();
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		Func<bool> m_Ready;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push(routine);
		}

		internal void Stop() => m_Done = true;

		/// <summary>Runs the routine on until it yields something that is not over yet.</summary>
		internal void Run()
		{
			while (!m_Done && (m_Ready == null || m_Ready())) {
				m_Ready = null;
				var top = m_Stack.Peek();
				bool moved;
				try {
					moved = top.MoveNext();
				}
				catch (Exception e) {
					Debug.LogException(e);
					m_Done = true;
					return;
				}
				if (m_Done) {
					return;
				}
				if (!moved) {
					m_Stack.Pop();
					m_Done = m_Stack.Count == 0;
					continue;
				}
				Wait(top.Current);
			}
		}

		void Wait(object yielded)
		{
			var frame = Time.frameCount;
			switch (yielded) {
				case WaitForSeconds w:
					var until = Time.s_Time + w.m_Seconds - 1e-5;
					m_Ready = () => Time.frameCount > frame && Time.s_Time >= until;
					break;
				case CustomYieldInstruction c:
					m_Ready = () => !c.keepWaiting;
					break;
				case IEnumerator nested:
					m_Stack.Push(nested);
					break;
				case Coroutine other:
					m_Ready = () => other.m_Done;
					break;
				case AsyncOperation op:
					m_Ready = () => op.isDone && Time.frameCount > frame;
					break;
				default:
					m_Ready = () => Time.frameCount > frame;
					break;
			}
		}
	}
}
