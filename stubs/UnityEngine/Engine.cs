// Stand-in for Unity: the engine's frame loop on simulated time, coroutines, 2D triggers, scene loading,
// and the host's part (registering scenes, running frames, delivering clicks, pointer and input actions).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 0.02f;

        // The host registers each scene as a method that builds it
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int deferAwake;
        internal static string activeScene;
        internal static string sceneToLoad;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static double time;
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public double resumeAt;
        }

        // An empty world
        public static void Reset()
        {
            objects.Clear();
            routines.Clear();
            overlaps.Clear();
            activeScene = sceneToLoad = null;
            deferAwake = 0;
            time = 0;
            Time.timeScale = 1;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameStep); i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// Every frame advances exactly 0.02 s times timeScale and runs FixedUpdate once before
        /// Update, unlike Unity, whose frame time varies and which may run FixedUpdate several
        /// times or not at all in one frame.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.deltaTime = FrameStep * Time.timeScale;
            time += (double)FrameStep * Time.timeScale;

            StartPending();
            if (Time.timeScale > 0)
            {
                Message("FixedUpdate");
                Physics();
            }
            Message("Update");
            foreach (Routine routine in routines.ToList())
            {
                // deactivating an object stops its coroutines, and so does a failing wait condition
                bool ready = false;
                GameObject owner = routine.owner.gameObject;
                if (owner.destroyed || !owner.activeInHierarchy || !Call(() => ready = Ready(routine)) || (ready && !Advance(routine)))
                {
                    routines.Remove(routine);
                }
            }
            EndOfFrame();
        }

        // Start for every running behaviour that has had Awake and not Start
        static void StartPending()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.started && behaviour.awoken && Running(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
        }

        static void EndOfFrame()
        {
            RemoveDestroyed();
            if (sceneToLoad == null)
            {
                return;
            }
            string name = sceneToLoad;
            sceneToLoad = null;
            if (!Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject gameObject in objects.Where(o => o.transform.parent == null && !o.kept))
            {
                Object.Destroy(gameObject);
            }
            RemoveDestroyed();
            activeScene = name;
            // a scene's objects get Awake once the whole scene is built
            deferAwake++;
            build();
            deferAwake--;
            Wake();
            RemoveDestroyed();
        }

        static void RemoveDestroyed()
        {
            foreach (GameObject gameObject in objects.Where(o => o.destroyed))
            {
                gameObject.transform.parent?.children.Remove(gameObject.transform);
            }
            objects.RemoveAll(o => o.destroyed);
        }

        // Awake for every active behaviour that has not had it
        internal static void Wake()
        {
            if (deferAwake > 0)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken && b.gameObject.activeInHierarchy))
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => !o.destroyed).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Running(MonoBehaviour behaviour)
        {
            return behaviour.enabled && !behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy;
        }

        static void Message(string method)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && Running(behaviour))
                {
                    Send(behaviour, method);
                }
            }
        }

        static void Send(MonoBehaviour behaviour, string method, params object[] arguments)
        {
            MethodInfo handler = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (handler != null)
            {
                Call(() => handler.Invoke(behaviour, arguments));
            }
        }

        // Like Unity's console: an exception is written out and the game goes on
        static bool Call(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.Error.WriteLine($"{cause.GetType().Name}: {cause.Message}\n{cause.StackTrace?.Split('\n')[0]}");
                return false;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
            {
                routines.Add(routine);
            }
        }

        // Runs the coroutine up to its next yield; false once it has ended
        static bool Advance(Routine routine)
        {
            bool yielded = false;
            if (!Call(() => yielded = routine.body.MoveNext()) || !yielded)
            {
                return false;
            }
            routine.frame = frame;
            if (routine.body.Current is WaitForSeconds wait)
            {
                routine.resumeAt = time + wait.seconds;
            }
            return true;
        }

        /// <summary>
        /// Only WaitForSeconds and WaitUntil make a coroutine wait here; any other yielded value, a
        /// nested coroutine included, resumes it on the next frame, whereas Unity waits for a
        /// yielded coroutine to finish.
        /// </summary>
        static bool Ready(Routine routine)
        {
            if (routine.frame == frame)
            {
                return false;
            }
            if (routine.body.Current is WaitForSeconds)
            {
                return time + 1e-6 >= routine.resumeAt;
            }
            if (routine.body.Current is WaitUntil until)
            {
                return until.predicate();
            }
            return true;
        }

        // Bodies move by their velocity; colliders that start to overlap get OnTriggerEnter2D on both objects
        static void Physics()
        {
            // Unlike Unity's 2D physics there is no gravity or collision response: bodies just
            // move by their velocity, only BoxCollider2D pairs are tested, by position and size
            // without offset or scale, and any overlap raises OnTriggerEnter2D without checking
            // isTrigger.
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.transform.position.x += body.velocity.x * Time.deltaTime;
                body.transform.position.y += body.velocity.y * Time.deltaTime;
            }
            BoxCollider2D[] colliders = Object.FindObjectsOfType<BoxCollider2D>();
            foreach (BoxCollider2D a in colliders.Where(c => c.GetComponent<Rigidbody2D>() != null))
            {
                foreach (BoxCollider2D b in colliders.Where(c => c != a))
                {
                    Vector3 p = a.transform.position;
                    Vector3 q = b.transform.position;
                    bool touching = Math.Abs(p.x - q.x) < (a.size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (a.size.y + b.size.y) / 2;
                    if (!touching)
                    {
                        overlaps.Remove((a, b));
                    }
                    else if (overlaps.Add((a, b)) && !overlaps.Contains((b, a)))
                    {
                        Trigger(a, b);
                        Trigger(b, a);
                    }
                }
            }
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                Send(behaviour, "OnTriggerEnter2D", other);
            }
        }

        // The host's input, as the EventSystem's Update delivers it, after the frame's pending Start calls:
        // a click runs the Button's onClick while the button is active and interactable
        public static void Click(GameObject target)
        {
            StartPending();
            Button button = target.GetComponent<Button>();
            if (button != null && button.interactable && target.activeInHierarchy)
            {
                Call(button.onClick.Invoke);
            }
        }

        public static void PointerEnter(GameObject target)
        {
            StartPending();
            foreach (IPointerEnterHandler handler in target.components.OfType<IPointerEnterHandler>().ToList())
            {
                Call(() => handler.OnPointerEnter(new PointerEventData()));
            }
        }

        public static void PointerExit(GameObject target)
        {
            StartPending();
            foreach (IPointerExitHandler handler in target.components.OfType<IPointerExitHandler>().ToList())
            {
                Call(() => handler.OnPointerExit(new PointerEventData()));
            }
        }

        // An action's listeners hear it only while the PlayerInput is enabled, once for each phase it goes through
        public static void SendAction(PlayerInput input, string action, object value, params InputActionPhase[] phases)
        {
            if (input.enabled && input.gameObject.activeInHierarchy)
            {
                foreach (InputActionPhase phase in phases)
                {
                    Call(() => input.ActionEvent(action).Invoke(new InputAction.CallbackContext(value, phase)));
                }
            }
        }
    }
}
