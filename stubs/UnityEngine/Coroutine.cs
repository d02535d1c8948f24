// Stand-in for Unity's coroutines and yield instructions: a coroutine steps its iterator stack when what it waits for is ready.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        int readyFrame;
        float readyTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        internal bool Ready
        {
            get
            {
                switch (waitingFor)
                {
                    case WaitForSeconds _:
                        return Time.time >= readyTime;
                    case Coroutine c:
                        return c.done;
                    case AsyncOperation op:
                        return op.isDone;
                    default:
                        // Any other yielded value, null or not, resumes on the next frame. Unity's
                        // WaitForFixedUpdate and WaitForEndOfFrame get no timing of their own
                        // here.
                        return Time.frameCount >= readyFrame;
                }
            }
        }

        internal void Step()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                waitingFor = top.Current;
                if (waitingFor is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                readyFrame = Time.frameCount + 1;
                if (waitingFor is WaitForSeconds wait)
                {
                    readyTime = Time.time + wait.seconds;
                }
                return;
            }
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
}
