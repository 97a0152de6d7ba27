// Stand-in for the Unity engine: the player loop, coroutines and the host's own controls.
// Not Unity's code; written from its callers in this repository.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's part, which is no Unity API: it runs frames in Unity's order (Start, Update,
    /// coroutines, OnGUI, end of frame, pending Destroys), feeds the pointer and clears the scene.
    /// The screen size is set with Screen.SetResolution.
    /// </summary>
    public static class Host
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static Vector3 nextPointer;
        private static bool nextPressed;

        /// <summary>Runs one frame of the given length; the clock moves on by it first.</summary>
        public static void RunFrame(float seconds = 1f / 60f)
        {
            Time.realtimeSinceStartup += seconds;
            Input.NextFrame(nextPointer, nextPressed);
            GUI.drawn.Clear();

            MonoBehaviour[] behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
                Send(behaviour, "Update");
            Resume(wait => wait == null || (wait is WWW && ((WWW)wait).isDone));
            foreach (MonoBehaviour behaviour in Behaviours())
                if (behaviour.started)
                    Send(behaviour, "OnGUI");
            Resume(wait => wait is WaitForEndOfFrame);

            foreach (Object obj in pendingDestroy.ToArray())
                obj.DestroyNow();
            pendingDestroy.Clear();
        }

        /// <summary>Runs frames until the host's clock has moved on by the given seconds.</summary>
        public static void RunFor(float seconds, float frame = 1f / 60f)
        {
            for (float end = Time.realtimeSinceStartup + seconds; Time.realtimeSinceStartup < end;)
                RunFrame(frame);
        }

        /// <summary>The pointer for the next frames, in screen pixels counted from the bottom left.</summary>
        public static void SetPointer(Vector2 screenPosition, bool pressed)
        {
            nextPointer = screenPosition;
            nextPressed = pressed;
        }

        /// <summary>Destroys every object at once, as loading an empty scene does.</summary>
        public static void Clear()
        {
            foreach (GameObject obj in objects.ToArray())
                obj.DestroyNow();
            routines.Clear();
            pendingDestroy.Clear();
            SetPointer(Vector2.zero, false);
            // Twice, so that the button is up in this frame and the last: no release is left over.
            Input.NextFrame(Vector2.zero, false);
            Input.NextFrame(Vector2.zero, false);
        }

        internal static IEnumerable<Object> FindObjectsOfType(Type type)
        {
            foreach (GameObject obj in objects.ToArray())
            {
                if (type.IsInstanceOfType(obj))
                    yield return obj;
                foreach (Component component in obj.components.ToArray())
                    if (type.IsInstanceOfType(component))
                        yield return component;
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (behaviour.awoken)
                return;
            behaviour.awoken = true;
            Send(behaviour, "Awake");
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
        }

        private static MonoBehaviour[] Behaviours()
        {
            return objects.Where(obj => obj.activeSelf)
                .SelectMany(obj => obj.components.OfType<MonoBehaviour>())
                .Where(behaviour => behaviour.awoken).ToArray();
        }

        /// <summary>Runs a routine to its next yield; it waits on what it yielded.</summary>
        private static void Step(Routine routine)
        {
            if (routine.body.MoveNext())
                routines.Add(routine);
        }

        private static void Resume(Func<object, bool> ready)
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (routine.owner == null)
                    routines.Remove(routine);
                else if (ready(routine.body.Current))
                {
                    routines.Remove(routine);
                    Step(routine);
                }
            }
        }

        /// <summary>Calls a message such as Update, private and inherited ones included.</summary>
        private static void Send(MonoBehaviour behaviour, string message)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, flags, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }
}
