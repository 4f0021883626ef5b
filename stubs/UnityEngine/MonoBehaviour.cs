// A stand-in for the Unity engine: scripts, their messages, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        class Invoke
        {
            public string methodName;
            public float next, rate;
        }

        readonly List<Coroutine> coroutines = new List<Coroutine>();
        readonly List<Invoke> invokes = new List<Invoke>();
        bool awoken;
        internal bool live, started;

        internal override void Refresh()
        {
            bool IsOn() => !destroyed && enabled && gameObject.activeInHierarchy && gameObject.scene.isLoaded;
            // Awake also waits here for the script to be enabled. Unity differs: it calls Awake on
            // a disabled script once its object is active.
            if (!awoken && IsOn())
            {
                awoken = true;
                Send("Awake");
            }
            bool on = awoken && IsOn();
            if (on == live)
            {
                return;
            }
            live = on;
            // Coroutines are cleared even when only the script is disabled. In Unity, disabling
            // the script alone leaves its coroutines running; only deactivating the object stops
            // them.
            if (!on)
            {
                // A coroutine stops with its object
                coroutines.Clear();
                invokes.Clear();
            }
            Send(on ? "OnEnable" : "OnDisable");
        }

        // Calls a message by name, private or not; an exception is logged and the frame goes on
        internal bool Send(string message, params object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                return false;
            }
            Engine.Guard(() => method.Invoke(this, method.GetParameters().Length == 0 ? null : args));
            return true;
        }

        /// <summary>
        /// There is no check that the script is live. Unity refuses to start a coroutine on an
        /// inactive object, but this runs the first step at once regardless.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            coroutines.Add(coroutine);
            coroutine.Resume();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invokes.Add(new Invoke { methodName = methodName, next = Time.time + time, rate = repeatRate });

        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.methodName == methodName);

        internal void RunCoroutinesAndInvokes()
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (live)
                {
                    coroutine.Resume();
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var invoke in invokes.ToArray())
            {
                if (live && Time.time >= invoke.next)
                {
                    invoke.next += invoke.rate;
                    Send(invoke.methodName);
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator routine;
        internal bool done;
        object waitingFor;
        int frame = -1;
        float until;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        bool Ready() => Time.frameCount > frame && waitingFor switch
        {
            WaitForSeconds _ => Time.time >= until,
            WaitForSecondsRealtime _ => Time.realtime >= until,
            Coroutine other => other.done,
            AsyncOperation operation => operation.isDone,
            _ => true,
        };

        // Runs the routine to its next yield once what it waits for has come
        internal void Resume()
        {
            if (done || !Ready())
            {
                return;
            }
            bool more = false;
            Engine.Guard(() => more = routine.MoveNext());
            done = !more;
            waitingFor = more ? routine.Current : null;
            frame = Time.frameCount;
            if (waitingFor is WaitForSeconds scaled)
            {
                until = Time.time + scaled.seconds;
            }
            else if (waitingFor is WaitForSecondsRealtime real)
            {
                until = Time.realtime + real.seconds;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
