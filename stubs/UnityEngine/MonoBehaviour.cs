// Stand-in for the Unity engine's MonoBehaviour: a script component that gets the engine's messages
// and runs coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool enabledNow;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var method = Host.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator) method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var coroutine in Host.coroutines)
            {
                if (coroutine.owner == this && coroutine.methodName == methodName)
                {
                    coroutine.done = true;
                }
            }
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, methodName, routine);
            Host.coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }
}
