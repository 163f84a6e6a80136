// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour: Unity's messages are
// called by reflection, private ones included, as Unity does; coroutines are resumed by Engine.Step.
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        internal override bool IsDestroyed { get { return gameObject.destroyed; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        // Awake once, when the object first becomes active, then OnEnable; OnDisable when it stops.
        internal void OnActiveChanged(bool active)
        {
            if (active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            Behaviour behaviour = this as Behaviour;
            if (awoken && behaviour != null && behaviour.enabled) Send(active ? "OnEnable" : "OnDisable");
        }

        internal void Send(string message)
        {
            if (!(this is MonoBehaviour)) return;
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public |
                    BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method == null) continue;
                try
                {
                    method.Invoke(this, null);
                }
                catch (TargetInvocationException e)
                {
                    // Unlike Unity, which logs an exception thrown inside a message and carries
                    // on, this stub rethrows it to the caller.
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
                return;
            }
        }
    }

    public class Behaviour : Component
    {
        private bool enabled_ = true;

        public bool enabled
        {
            get { return enabled_; }
            set
            {
                if (value == enabled_) return;
                enabled_ = value;
                if (awoken && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine to its first yield at once; Engine.Step resumes it each frame after.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = this, routine = routine };
            // Unlike Unity, which refuses to start a coroutine on an inactive object, this stub
            // starts it anyway.
            if (routine.MoveNext()) Engine.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;

        // False once the routine has ended or its object is gone or inactive.
        internal bool Resume()
        {
            if (!owner || !owner.gameObject.activeInHierarchy) return false;
            // Only WaitUntil holds the routine back here; unlike Unity, a yielded Coroutine
            // resumes on the next Step without waiting.
            WaitUntil wait = routine.Current as WaitUntil;
            if (wait != null && wait.keepWaiting) return true;
            return routine.MoveNext();
        }
    }

    public sealed class WaitUntil
    {
        private readonly Func<bool> predicate_;

        public WaitUntil(Func<bool> predicate)
        {
            predicate_ = predicate;
        }

        public bool keepWaiting { get { return !predicate_(); } }
    }
}
