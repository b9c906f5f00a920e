// Stand-in for the Unity engine's Coroutine: an IEnumerator run over frames by what it yields.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly string methodName;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private float secondsLeft;
        private int yieldFrame;

        internal Coroutine(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        /// <summary>
        /// True when what it waits for has come, in the phase given (end of frame or not).
        /// </summary>
        internal bool IsReady(bool endOfFrame)
        {
            if (waitingFor is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || yieldFrame == Host.frame)
            {
                return false;
            }
            var wait = waitingFor as WaitForSeconds;
            if (wait != null)
            {
                secondsLeft -= Time.deltaTime;
                return secondsLeft <= 0;
            }
            var until = waitingFor as WaitUntil;
            if (until != null)
            {
                return until.predicate();
            }
            var load = waitingFor as AsyncOperation;
            if (load != null)
            {
                return load.isDone;
            }
            var inner = waitingFor as Coroutine;
            return inner == null || inner.done;
        }

        internal void Step()
        {
            while (!done)
            {
                bool moved;
                try
                {
                    moved = stack.Peek().MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.ToString());
                    moved = false;
                    stack.Clear();
                }
                if (!moved)
                {
                    if (stack.Count > 0)
                    {
                        stack.Pop();
                    }
                    done = stack.Count == 0;
                    continue;
                }
                var current = stack.Peek().Current;
                if (current is IEnumerator)
                {
                    stack.Push((IEnumerator) current);
                    continue;
                }
                waitingFor = current;
                yieldFrame = Host.frame;
                var wait = current as WaitForSeconds;
                secondsLeft = wait != null ? wait.seconds : 0;
                return;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }
}
