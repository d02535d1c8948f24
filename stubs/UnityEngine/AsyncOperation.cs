// Stand-in for UnityEngine.AsyncOperation: finishes on a later frame of the main thread, then raises completed.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> onCompleted;

        public bool isDone { get; private set; }
        public float progress { get; protected internal set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone)
                {
                    value(this);
                }
                else
                {
                    onCompleted += value;
                }
            }
            remove => onCompleted -= value;
        }

        // Safe from any thread: the operation becomes done on the main thread at the start of a later frame.
        protected internal void MarkDone() => EngineLoop.Post(Finish);

        internal void Finish()
        {
            if (isDone)
            {
                return;
            }
            isDone = true;
            progress = 1f;
            EngineLoop.Guard(() => onCompleted?.Invoke(this));
        }
    }
}
