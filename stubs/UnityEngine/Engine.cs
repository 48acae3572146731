// Stand-in for the Unity engine (not Unity): the host's side of it. It keeps the scene's objects,
// loads scenes that the host registers, runs frames and sends the engine's messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float deltaTime = 0.05f;
        public static bool quit;
        internal static bool back;
        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static List<MonoBehaviour> awaking;

        /// <summary>Active objects of the scene, in the order they were made.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy).ToList();

        public static void Register(string name, Action build) { scenes[name] = (scenes.Count, build); }

        /// <summary>Destroys every object not kept, builds the scene, wakes its behaviours and sends OnLevelWasLoaded.</summary>
        internal static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var scene))
            {
                Debug.Log("Scene '" + name + "' is not in the build, so it cannot be loaded");
                return;
            }
            foreach (var o in objects.Where(o => !o.kept && o.transform.parent == null).ToList()) o.Remove();
            awaking = new List<MonoBehaviour>();
            scene.build();
            var woken = awaking;
            awaking = null;
            foreach (var behaviour in woken.Where(b => b.gameObject.inScene)) Added(behaviour);
            Broadcast("OnLevelWasLoaded", scene.index);
        }

        /// <summary>Takes a GameObject out of the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject original)
        {
            foreach (var t in original.GetComponentsInChildren<Transform>())
            {
                t.gameObject.inScene = false;
                objects.Remove(t.gameObject);
            }
            return original;
        }

        internal static void Added(MonoBehaviour behaviour)
        {
            if (awaking != null) awaking.Add(behaviour);
            else if (behaviour.gameObject.inScene && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        /// <summary>Start where it is due, Update, LateUpdate, the coroutines, then Start again for what the frame made, before the next input.</summary>
        public static void Frame()
        {
            StartDue();
            var live = Behaviours();
            foreach (var b in live) if (b.started && Live(b)) Send(b, "Update");
            foreach (var b in live) if (b.started && Live(b)) Send(b, "LateUpdate");
            foreach (var r in routines.ToList())
                if (!r.owner.gameObject.inScene || !r.routine.MoveNext()) routines.Remove(r);
            StartDue();
            back = false;
        }

        static void StartDue()
        {
            foreach (var b in Behaviours())
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        public static void Pointer(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
        public static void Back() { back = true; }
        public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused); }
        public static void Focus(bool focused) { Broadcast("OnApplicationFocus", focused); }

        public static void Send(GameObject target, string message, params object[] args)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList()) if (Live(b)) Send(b, message, args);
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (var b in Behaviours()) if (Live(b)) Send(b, message, args);
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.inScene && b.gameObject.activeInHierarchy;

        /// <summary>Calls the message's method, found on the most derived type first, private ones too; an exception is logged.</summary>
        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                    method = type.GetMethod(message, Members | BindingFlags.DeclaredOnly);
                messages[key] = method;
            }
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
