// The host's side of the Unity engine stand-in: what the engine's player does around the game's
// scripts. It holds the build list and the prefabs, runs frames at a fixed step (Awake, Start,
// Update, coroutines, Invoke, deferred Destroy, scene loads) and delivers the clicks, drags, taps and
// contacts that a person and the physics would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;

        /// <summary>
        /// The build list: builder i puts the objects of scene i into the scene.
        /// </summary>
        public static readonly List<Action> Scenes = new List<Action>();

        public static Action<string> Log = Console.WriteLine;

        /// <summary>
        /// Set by tests only: the ads stand-in then has no network.
        /// </summary>
        public static bool AdsOffline;

        public static bool QuitRequested { get; internal set; }

        public static string PersistentDataPath
        {
            set => Application.dataPath = value;
        }

        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static float time;
        internal static int activeScene = -1;
        internal static int pendingScene = -1;
        internal static int frame;
        static bool building;
        static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(Collider2D, Collider2D)> contacts = new List<(Collider2D, Collider2D)>();
        static GameObject dragged;
        static Vector2 dragPosition;
        static Action input;

        class Timer
        {
            public float at;
            public MonoBehaviour owner;
            public IEnumerator routine;
            public Action action;
        }

        /// <summary>
        /// Back to a fresh start: no scenes, prefabs, objects or pending work, time zero.
        /// </summary>
        public static void Reset()
        {
            Scenes.Clear();
            roots.Clear();
            doomed.Clear();
            resources.Clear();
            timers.Clear();
            contacts.Clear();
            input = null;
            time = 0;
            frame = 0;
            activeScene = -1;
            pendingScene = -1;
            AdsOffline = false;
            QuitRequested = false;
            Input.mouseDown = false;
            Vungle.Reset();
        }

        /// <summary>
        /// Registers what Resources.Load(path) returns; the object leaves the scene.
        /// </summary>
        public static void Prefab(string path, Object asset)
        {
            (asset as GameObject)?.transform.Detach();
            resources[path] = asset;
        }

        public static void Start()
        {
            Load(0);
        }

        /// <summary>
        /// One frame: Start for new scripts, the input delivered since the last frame, Update,
        /// due coroutines and Invokes, then destroys and a scene load.
        /// </summary>
        public static void Step()
        {
            frame++;
            time = frame * FrameTime;
            List<MonoBehaviour> behaviours = ActiveObjects().SelectMany(obj => obj.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour && behaviour.enabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            }
            Action delivered = input;
            input = null;
            if (delivered != null)
            {
                Guard(delivered);
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour && behaviour.enabled && behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Call(behaviour, "Update", null);
                }
            }
            foreach (Timer timer in timers.ToList())
            {
                if (time >= timer.at - FrameTime / 2)
                {
                    timers.Remove(timer);
                    if (timer.owner is null || timer.owner)
                    {
                        Guard(timer.action ?? (() => Resume(timer.owner, timer.routine)));
                    }
                }
            }
            Flush();
            if (pendingScene >= 0)
            {
                Load(pendingScene);
            }
        }

        public static void Wait(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds / FrameTime)); i > 0; i--)
            {
                Step();
            }
        }

        public static void Click(GameObject target)
        {
            Button button = target.GetComponent<Button>();
            if (button != null && button.enabled && target.activeInHierarchy)
            {
                input = () => button.onClick.listeners.ToList().ForEach(Guard);
            }
            Step();
        }

        public static void PointerDown(GameObject target)
        {
            input = () => Send<IPointerDownHandler>(target, target.transform.position, handler => handler.OnPointerDown);
            Step();
        }

        /// <summary>
        /// Presses on target, starts dragging it and drags the pointer to the point; EndDrag lets go.
        /// </summary>
        public static void BeginDrag(GameObject target, Vector2 to)
        {
            dragged = target;
            dragPosition = to;
            input = () =>
            {
                Send<IPointerDownHandler>(target, target.transform.position, handler => handler.OnPointerDown);
                Send<IBeginDragHandler>(target, target.transform.position, handler => handler.OnBeginDrag);
                Send<IDragHandler>(target, to, handler => handler.OnDrag);
            };
            Step();
        }

        public static void EndDrag()
        {
            input = () => Send<IEndDragHandler>(dragged, dragPosition, handler => handler.OnEndDrag);
            Step();
        }

        /// <summary>
        /// A mouse press at the point, for one frame.
        /// </summary>
        public static void Tap(Vector2 at)
        {
            Input.pointer = at;
            Input.mouseDown = true;
            Step();
            Input.mouseDown = false;
        }

        /// <summary>
        /// Reports a's collider inside b's trigger; if either object is destroyed later, both hear
        /// that it left.
        /// </summary>
        public static void Enter(GameObject a, GameObject b)
        {
            Contact(a, b, "OnTriggerEnter2D");
        }

        public static void Exit(GameObject a, GameObject b)
        {
            Contact(a, b, "OnTriggerExit2D");
        }

        /// <summary>
        /// Reports a collision with the contact normal as a sees it.
        /// </summary>
        public static void Hit(GameObject a, GameObject b, Vector2 normal)
        {
            input = () =>
            {
                a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b, contacts = new[] { new ContactPoint2D { normal = normal } } });
                b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a, contacts = new[] { new ContactPoint2D { normal = normal * -1 } } });
            };
            Step();
        }

        static void Contact(GameObject a, GameObject b, string message)
        {
            Collider2D colliderA = a.GetComponent<Collider2D>();
            Collider2D colliderB = b.GetComponent<Collider2D>();
            if (colliderA == null || colliderB == null)
            {
                Log((colliderA == null ? a.name : b.name) + " has no collider");
                return;
            }
            contacts.RemoveAll(pair => pair == (colliderA, colliderB) || pair == (colliderB, colliderA));
            if (message == "OnTriggerEnter2D")
            {
                contacts.Add((colliderA, colliderB));
            }
            input = () =>
            {
                a.SendMessage(message, colliderB);
                b.SendMessage(message, colliderA);
            };
            Step();
        }

        static void Send<T>(GameObject target, Vector2 position, Func<T, Action<PointerEventData>> handler)
        {
            if (!target.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in target.components.Where(c => c is T && (!(c is Behaviour b) || b.enabled)).ToList())
            {
                Guard(() => handler((T)(object)component)(new PointerEventData { position = position }));
            }
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return roots.ToList().SelectMany(root => root.gameObject.SelfAndDescendants()).Where(obj => obj.activeInHierarchy);
        }

        /// <summary>
        /// Awake for every script of an active object that has not had it; nothing while a scene is
        /// being built.
        /// </summary>
        internal static void Wake(GameObject obj)
        {
            if (building || !obj.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject active in obj.SelfAndDescendants().Where(o => o.activeInHierarchy))
            {
                foreach (MonoBehaviour behaviour in active.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Call(behaviour, "Awake", null);
                    }
                }
            }
        }

        /// <summary>
        /// Calls a script's method by name, private ones included; an exception is logged, not
        /// thrown, as the engine does.
        /// </summary>
        internal static void Call(MonoBehaviour behaviour, string methodName, object value)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                Guard(() => method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value }));
            }
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException ? e.InnerException : e;
                Log(cause.GetType().Name + ": " + cause.Message + " " + cause.StackTrace?.Split('\n')[0].Trim());
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = (routine.Current as WaitForSeconds)?.seconds ?? 0;
                timers.Add(new Timer { at = time + Math.Max(wait, FrameTime), owner = owner, routine = routine });
            }
        }

        /// <summary>
        /// Runs the action after the delay, on a later frame; with an owner, only while it lives.
        /// </summary>
        internal static void After(float delay, MonoBehaviour owner, Action action)
        {
            timers.Add(new Timer { at = time + Math.Max(delay, FrameTime), owner = owner, action = action });
        }

        /// <summary>
        /// Destroys what was destroyed during the frame; a contact whose object goes is ended for
        /// both sides.
        /// </summary>
        static void Flush()
        {
            while (doomed.Count > 0)
            {
                Object target = doomed[0];
                doomed.RemoveAt(0);
                if (target.destroyed)
                {
                    continue;
                }
                if (target is Component component)
                {
                    component.destroyed = true;
                    component.gameObject.components.Remove(component);
                    continue;
                }
                List<GameObject> leaving = ((GameObject)target).SelfAndDescendants().ToList();
                foreach ((Collider2D a, Collider2D b) in contacts.Where(pair => leaving.Contains(pair.Item1.gameObject) || leaving.Contains(pair.Item2.gameObject)).ToList())
                {
                    contacts.Remove((a, b));
                    a.gameObject.SendMessage("OnTriggerExit2D", b);
                    b.gameObject.SendMessage("OnTriggerExit2D", a);
                }
                Kill((GameObject)target);
            }
        }

        static void Kill(GameObject obj)
        {
            obj.transform.Detach();
            foreach (GameObject gone in obj.SelfAndDescendants())
            {
                gone.destroyed = true;
                gone.components.ForEach(c => c.destroyed = true);
            }
        }

        /// <summary>
        /// Every object not kept by DontDestroyOnLoad goes; the scene's builder runs, then its
        /// scripts wake.
        /// </summary>
        static void Load(int index)
        {
            pendingScene = -1;
            contacts.Clear();
            roots.Where(root => !root.gameObject.kept).ToList().ForEach(root => Kill(root.gameObject));
            activeScene = index;
            building = true;
            try
            {
                Scenes[index]();
            }
            finally
            {
                building = false;
            }
            roots.ToList().ForEach(root => Wake(root.gameObject));
        }
    }
}
