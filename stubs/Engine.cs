// Stand-in for the Unity player loop; Unity has no such class. Engine is the host: it runs frames,
// presses keys, builds scenes by name and resets the world.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>What each scene name builds when SceneManager loads it.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(string scene, AsyncOperation operation)> loads = new List<(string, AsyncOperation)>();
        internal static HashSet<string> keys = new HashSet<string>();
        static HashSet<string> pressed = new HashSet<string>();
        internal static string loadingScene;
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Runs frames of 0.02 s each.</summary>
        public static void Run(int _frames)
        {
            for (int frame = 0; frame < _frames; frame++)
            {
                keys = pressed;
                pressed = new HashSet<string>();

                // Each queued load builds its whole scene at the start of the next frame. Unity's
                // async loads can span several frames.
                foreach (var load in loads.ToArray())
                {
                    loads.Remove(load);
                    loadingScene = load.scene;
                    scenes[load.scene]();
                    loadingScene = null;
                    load.operation.isDone = true;
                }
                foreach (MonoBehaviour b in Behaviours())
                {
                    if (Live(b) && !b.started)
                    {
                        b.started = true;
                        Call(b, "Start", null);
                    }
                }
                // Exactly one FixedUpdate and physics step run per frame, skipped while timeScale
                // is 0. Unity runs as many fixed steps as elapsed time calls for, which can be
                // none or several in a frame.
                if (Time.timeScale > 0)
                {
                    Send("FixedUpdate");
                    Physics.Step();
                }
                Send("Update");
                foreach (Coroutine c in coroutines.ToArray())
                {
                    // A coroutine ends here once its behaviour is disabled or its GameObject is
                    // inactive. Unity stops coroutines only on deactivation or destruction, not
                    // when enabled is set false.
                    if (!Live(c.owner) || !c.routine.MoveNext())
                    {
                        coroutines.Remove(c);
                    }
                }
                foreach (var invoke in invokes.ToArray())
                {
                    if (invoke.time <= Time.time)
                    {
                        invokes.Remove(invoke);
                        if (invoke.owner)
                        {
                            Call(invoke.owner, invoke.method, null);
                        }
                    }
                }
                Time.time += Time.deltaTime;
                keys.Clear();
            }
        }

        /// <summary>Input.GetKeyDown(_key) is true during the next frame only.</summary>
        public static void PressKey(string _key)
        {
            pressed.Add(_key);
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                Object.Destroy(go);
            }
            scenes.Clear();
            loads.Clear();
            PlayerPrefs.DeleteAll();
            pressed.Clear();
            Time.timeScale = 1;
            RenderSettings.skybox = null;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour b)
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        static bool Live(MonoBehaviour _b)
        {
            return _b && _b.enabled && _b.gameObject.activeInHierarchy;
        }

        /// <summary>A frame message to every started, live behaviour.</summary>
        static void Send(string _message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && Live(b))
                {
                    Call(b, _message, null);
                }
            }
        }

        /// <summary>An engine message to the live behaviours of one GameObject.</summary>
        internal static void Send(GameObject _go, string _message, object _arg)
        {
            foreach (Component c in _go.components.ToArray())
            {
                if (c is MonoBehaviour b && Live(b))
                {
                    Call(b, _message, _arg);
                }
            }
        }

        /// <summary>Calls the method of that name, public or not, with no or one parameter.</summary>
        internal static bool Call(MonoBehaviour _b, string _method, object _arg)
        {
            Type type = _b.GetType();
            if (!methods.TryGetValue((type, _method), out MethodInfo m))
            {
                m = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
                    x => x.Name == _method && x.GetParameters().Length <= 1);
                methods[(type, _method)] = m;
            }
            if (m == null)
            {
                return false;
            }
            try
            {
                m.Invoke(_b, m.GetParameters().Length == 0 ? null : new object[] { _arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }
    }
}
