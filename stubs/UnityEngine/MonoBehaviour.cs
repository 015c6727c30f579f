// Stand-in for Unity's MonoBehaviour (UnityEngine): coroutines, Invoke, print. The messages are sent by StubPlayer.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, isOn, started;
        internal List<Coroutine> running = new List<Coroutine>();

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = StubPlayer.FindMethod(GetType(), methodName, -1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            if (!go.activeInHierarchy) return Begin(null, methodName);
            IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Begin(e, methodName);
        }

        Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine, method = methodName };
            co.stack.Push(routine);
            running.Add(co);
            StubPlayer.coroutines.Add(co);
            StubPlayer.Step(co);
            return co;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in running.ToArray()) if (c.method == methodName) c.Stop();
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in running.ToArray()) if (c.routine == routine) c.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in running.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time)
        {
            StubPlayer.invokes.Add(new StubPlayer.Timer { owner = this, method = methodName, due = Time.time + time, tick = StubPlayer.tick });
        }
    }
}
