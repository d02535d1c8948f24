// Stand-in for UnityEngine.MonoBehaviour: coroutines and delayed invokes run by the frame loop.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Messages.Find(GetType(), methodName, value);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var result = Messages.Call(this, method, value);
            return result is IEnumerator routine ? StartCoroutine(routine, methodName) : null;
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine, methodName);
            EngineLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
        public void StopCoroutine(string methodName) => Stop(c => c.methodName == methodName);
        public void StopAllCoroutines() => Stop(c => true);

        void Stop(System.Func<Coroutine, bool> match)
        {
            foreach (var c in EngineLoop.coroutines.Where(c => c.owner == this && match(c)))
            {
                c.done = true;
            }
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0f);

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, methodName = methodName, due = Time.time + time, repeatRate = repeatRate });
        }

        public void CancelInvoke() => EngineLoop.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
        public bool IsInvoking() => EngineLoop.invokes.Any(i => i.owner == this);
        public bool IsInvoking(string methodName) => EngineLoop.invokes.Any(i => i.owner == this && i.methodName == methodName);

        public static void print(object message) => Debug.Log(message);
    }
}
