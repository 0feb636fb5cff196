// Stand-in for the Unity engine: coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Started coroutines are kept in one static list, which Coroutines.RunFrame steps once per
    /// frame and then prunes of finished ones. A coroutine that yields resumes no earlier than the
    /// next frame. WaitForSeconds is compared against Time.s_time with a small tolerance. Yielded
    /// enumerators run inline on the same coroutine's stack rather than as separate coroutines. The
    /// base AsyncOperation.isDone always gives false, so yielding one waits forever unless a
    /// subclass overrides it, unlike Unity, where it turns true when the operation completes.
    /// </summary>
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone
        {
            get { return false; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private enum Wait
        {
            Frame,
            Seconds,
            Routine,
            Operation
        }

        internal readonly MonoBehaviour _owner;
        internal bool _done;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private Wait _wait;
        private int _waitFrame;
        private double _waitUntil;
        private object _waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal bool IsReady()
        {
            if (_done || _waitFrame >= Time.frameCount)
            {
                return false;
            }
            switch (_wait)
            {
                case Wait.Seconds:
                    return Time.s_time >= _waitUntil - 1e-6;
                case Wait.Routine:
                    return ((Coroutine)_waitFor)._done;
                case Wait.Operation:
                    return ((AsyncOperation)_waitFor).isDone;
                default:
                    return true;
            }
        }

        // Runs the routine up to its next yield; nested enumerators run inline.
        internal void Advance()
        {
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    _done = true;
                    return;
                }
                if (_done)
                {
                    return;
                }
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        _done = true;
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                _waitFrame = Time.frameCount;
                _waitFor = yielded;
                switch (yielded)
                {
                    case null:
                        _wait = Wait.Frame;
                        return;
                    case WaitForSeconds seconds:
                        _wait = Wait.Seconds;
                        _waitUntil = Time.s_time + seconds._seconds;
                        return;
                    case Coroutine routine:
                        if (routine._done)
                        {
                            continue;
                        }
                        _wait = Wait.Routine;
                        return;
                    case AsyncOperation operation:
                        if (operation.isDone)
                        {
                            continue;
                        }
                        _wait = Wait.Operation;
                        return;
                    case IEnumerator nested:
                        _stack.Push(nested);
                        continue;
                    default:
                        _wait = Wait.Frame;
                        return;
                }
            }
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            s_running.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_running)
            {
                if (ReferenceEquals(co._owner, owner))
                {
                    co._done = true;
                }
            }
        }

        internal static void RunFrame()
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.IsReady())
                {
                    co.Advance();
                }
            }
            s_running.RemoveAll(c => c._done);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in s_running)
            {
                co._done = true;
            }
            s_running.Clear();
        }
    }
}
