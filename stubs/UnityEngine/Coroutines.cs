// Stand-in for the Unity engine: coroutines and what they can wait for (YieldInstruction, WaitForSeconds, WaitForFixedUpdate, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
		internal YieldInstruction()
		{
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
		public WaitForFixedUpdate()
		{
		}
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// isDone is an internal field in this stub, while Unity's AsyncOperation has a public
		/// read-only isDone property, so only this assembly can read it here.
		/// </summary>
		internal bool isDone;

		internal AsyncOperation()
		{
			isDone = true;
		}

		internal AsyncOperation(bool done)
		{
			isDone = done;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			Frame,
			Seconds,
			FixedUpdate,
			Child,
			Async
		}

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal Wait wait;
		internal int resumeFrame;
		internal float resumeTime;
		internal AsyncOperation operation;
		// The coroutine that yielded this one and waits for it to end.
		internal Coroutine waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// Runs the routine to its next yield and notes what it waits for.
		internal void Step()
		{
			if (done)
			{
				return;
			}
			bool more;
			try
			{
				more = routine.MoveNext();
			}
			catch (Exception e)
			{
				Messages.LogException(e);
				more = false;
			}
			if (done)
			{
				return;
			}
			if (!more)
			{
				Finish();
				return;
			}
			object current = routine.Current;
			WaitForSeconds seconds = current as WaitForSeconds;
			Coroutine child = current as Coroutine;
			IEnumerator nested = current as IEnumerator;
			AsyncOperation op = current as AsyncOperation;
			if (seconds != null)
			{
				wait = Wait.Seconds;
				resumeTime = Time.time + seconds.seconds;
			}
			else if (current is WaitForFixedUpdate)
			{
				wait = Wait.FixedUpdate;
			}
			else if (op != null)
			{
				wait = Wait.Async;
				operation = op;
			}
			else if (child != null || nested != null)
			{
				if (child == null)
				{
					child = Host.StartCoroutine(owner, nested);
				}
				if (child == null || child.done || child.waiter != null)
				{
					wait = Wait.Frame;
					resumeFrame = Host.frame + 1;
				}
				else
				{
					wait = Wait.Child;
					child.waiter = this;
				}
			}
			else
			{
				wait = Wait.Frame;
				resumeFrame = Host.frame + 1;
			}
		}

		internal void Finish()
		{
			done = true;
			Coroutine w = waiter;
			waiter = null;
			if (w != null && !w.done && Object.IsAlive(w.owner))
			{
				w.Step();
			}
		}

		// Stopped from outside: ends without resuming anyone.
		internal void Stop()
		{
			done = true;
			waiter = null;
		}
	}
}
