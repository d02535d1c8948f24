// Stand-in for UnityEngine.MonoBehaviour: coroutines run by the frame loop.
using System.Collections;
using System.Linq;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var method = Messages.Find(GetType(), methodName, null);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Messages.Call(this, method, null) is IEnumerator routine ? StartCoroutine(routine) : null;
        }

        public void StopCoroutine(IEnumerator routine) => Stop(c => c.routine == routine);
        public void StopCoroutine(Coroutine routine) => Stop(c => c == routine);
        public void StopAllCoroutines() => Stop(c => true);

        void Stop(System.Func<Coroutine, bool> match)
        {
            foreach (var c in EngineLoop.coroutines.Where(c => c.owner == this && match(c)))
            {
                c.done = true;
            }
        }
    }
}
