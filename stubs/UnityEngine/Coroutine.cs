// Stand-in for the engine's coroutines: Coroutine and the yield instructions (null, WaitForSeconds,
// WaitForSecondsRealtime, WaitForFixedUpdate, WaitForEndOfFrame, nested enumerators, another
// coroutine, AsyncOperation).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WakeReason { Start, FixedUpdate, Update, EndOfFrame }

        private readonly MonoBehaviour m_Owner;
        private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        private object m_Waiting;
        private float m_WakeTime;
        private bool m_Busy;

        internal bool Finished { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal void Stop()
        {
            Finished = true;
            m_Stack.Clear();
        }

        /// <summary>Resumes the routine if what it waits for is over at this point of the frame.</summary>
        internal void Step(WakeReason reason)
        {
            if (Finished || m_Busy || !Ready(reason)) return;
            m_Busy = true;
            try
            {
                while (m_Stack.Count > 0)
                {
                    IEnumerator top = m_Stack.Peek();
                    bool more = top.MoveNext();
                    if (Finished) return; // stopped while it ran (its object was deactivated)
                    if (!more)
                    {
                        m_Stack.Pop();
                        continue;
                    }
                    object current = top.Current;
                    if (current is IEnumerator nested)
                    {
                        m_Stack.Push(nested);
                        continue;
                    }
                    Wait(current);
                    return;
                }
                Finished = true;
            }
            finally
            {
                m_Busy = false;
            }
        }

        private void Wait(object instruction)
        {
            m_Waiting = instruction;
            if (instruction is WaitForSeconds seconds) m_WakeTime = Time.time + seconds.m_Seconds;
        }

        private bool Ready(WakeReason reason)
        {
            object waiting = m_Waiting;
            if (reason == WakeReason.Start) return true;
            switch (waiting)
            {
                case WaitForFixedUpdate _:
                    return reason == WakeReason.FixedUpdate;
                case WaitForEndOfFrame _:
                    return reason == WakeReason.EndOfFrame;
                case WaitForSeconds _:
                    return reason == WakeReason.Update && Time.time >= m_WakeTime;
                case Coroutine other:
                    return reason == WakeReason.Update && other.Finished;
                case AsyncOperation operation:
                    return reason == WakeReason.Update && operation.isDone;
                default:
                    return reason == WakeReason.Update;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    /// <summary>Waits in unscaled time; as an enumerator it is resumed each frame until the time is up.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float m_End;

        public WaitForSecondsRealtime(float time)
        {
            m_End = Time.unscaledTime + time;
        }

        public override bool keepWaiting => Time.unscaledTime < m_End;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Progress here is only 0 or 1, jumping when isDone is set; the engine's AsyncOperation
        /// reports values in between while the operation is still loading.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
    }
}
