// Stand-in for Unity's MonoBehaviour: the base of the game's scripts, with coroutines. Coroutines stop when the
// behaviour is destroyed or its GameObject deactivated (not when it is merely disabled), as in Unity.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        // Calls the method by name (with the value if it takes one) and runs the IEnumerator it returns.
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMessageMethod(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (!CanRun()) return null;
            IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
            return Begin(routine, methodName);
        }

        // Stops the coroutines started by this method name.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in EngineHost.coroutines.ToArray())
                if (c.owner == (object)this && c.methodName == methodName) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in EngineHost.coroutines.ToArray())
                if (c.owner == (object)this) c.Stop();
        }

        private Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (routine == null || !CanRun()) return null;
            Coroutine c = new Coroutine(this, routine, methodName);
            EngineHost.coroutines.Add(c);
            c.Step();
            return c;
        }

        private bool CanRun()
        {
            if (hostDestroyed || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return false;
            }
            return true;
        }
    }
}
