// Stand-in of Unity's MonoBehaviour and coroutines: life-cycle messages called by name (Awake, OnEnable,
// Start, Update, OnDisable, OnDestroy) and coroutines stepped once a frame on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public class CustomYieldInstruction : YieldInstruction { public virtual bool keepWaiting { get { return false; } } }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator routine;
        internal string methodName;
        internal Func<bool> waiting;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }

        // Runs the routine until it yields something that waits, or ends.
        internal void Step()
        {
            if (done) return;
            if (waiting != null)
            {
                if (waiting()) return;
                waiting = null;
            }
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is WaitForSeconds ws)
                {
                    float until = Time.time + ws.seconds;
                    waiting = () => Time.time < until;
                }
                else if (y is WaitForSecondsRealtime wr)
                {
                    float until = Time.realtimeSinceStartup + wr.seconds;
                    waiting = () => Time.realtimeSinceStartup < until;
                }
                else if (y is Coroutine other) waiting = () => !other.done;
                else if (y is CustomYieldInstruction cy) waiting = () => cy.keepWaiting;
                else if (y is WWW www) waiting = () => !www.isDone;
                else
                {
                    int frame = Time.frameCount;
                    waiting = () => Time.frameCount == frame;
                }
                return;
            }
            done = true;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awakeDone;
        [NonSerialized] internal bool startDone;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Runs on an inactive object too; Unity refuses there and logs an error.
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            // An unknown name leaves m null and Invoke then throws, where Unity logs an error and
            // starts nothing.
            var m = Engine.FindMethod(GetType(), methodName);
            IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            Coroutine c = StartCoroutine(e);
            c.methodName = methodName;
            return c;
        }
        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.routine == routine) StopCoroutine(c);
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.methodName == methodName) StopCoroutine(c);
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray()) StopCoroutine(c);
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (destroyed || !gameObject.activeInHierarchy) return;
                c.Step();
                if (c.done) coroutines.Remove(c);
            }
        }

    }
}
