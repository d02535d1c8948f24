// Stand-in for UnityEngine.AsyncOperation: finishes on a later frame of the main thread, then raises completed.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }

        public event Action<AsyncOperation> completed;

        // Safe from any thread: the operation becomes done on the main thread at the start of a later frame.
        protected internal void MarkDone() => EngineLoop.Post(Finish);

        void Finish()
        {
            isDone = true;
            EngineLoop.Guard(() => completed?.Invoke(this));
        }
    }
}
