// Stand-in for the game engine, not the engine: the loop that runs the loaded scene's scripts as
// the engine does, frame by frame, its physics step and scene loading.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class Engine
    {
        public const float FrameTime = 1.0f / 60.0f, FixedTime = 1.0f / 50.0f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, float time)> timers = new List<(MonoBehaviour, string, float)>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static (string name, Action build)[] scenes;
        private static int? pending;
        // In 1/300 s, so that frames (5) and fixed steps (6) add up exactly.
        private static int fixedTicks;

        public static string SceneName { get; private set; }

        /// <summary>
        /// Takes the scenes in build order, each with the code that creates its objects, and
        /// loads scene 0.
        /// </summary>
        public static void Start(params (string name, Action build)[] buildScenes)
        {
            scenes = buildScenes;
            Time.time = 0;
            fixedTicks = 0;
            Application.hasQuit = false;
            Input.EndFrame();
            Load(0);
        }

        internal static void Request(int index) { pending = index; }

        internal static void Request(string name) { pending = Array.FindIndex(scenes, s => s.name == name); }

        private static void Load(int index)
        {
            objects.ForEach(Kill);
            objects.Clear();
            destroying.Clear();
            timers.Clear();
            touching.Clear();
            pending = null;
            Time.timeSinceLevelLoad = 0;
            SceneName = scenes[index].name;
            scenes[index].build();
            objects.ToList().ForEach(Awake);
        }

        internal static void Awake(GameObject g)
        {
            if (!g.activeInHierarchy) { return; }
            foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                s.awoken = true;
                s.Send("Awake");
            }
        }

        private static void Kill(GameObject g)
        {
            if (!g) { return; }
            foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().Where(s => s.awoken)) { s.Send("OnDestroy"); }
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
        }

        // The scripts that run: enabled, on active objects, alive when their turn comes.
        private static IEnumerable<MonoBehaviour> Scripts(bool started = true)
        {
            return Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.awoken && s.started == started).Where(s => s && s.enabled && s.gameObject.activeInHierarchy);
        }

        public static void Frame()
        {
            if (pending.HasValue) { Load(pending.Value); }
            Time.time += FrameTime;
            Time.timeSinceLevelLoad += FrameTime;
            Time.deltaTime = FrameTime;
            foreach (MonoBehaviour s in Scripts(false))
            {
                s.started = true;
                s.Send("Start");
            }
            for (fixedTicks += 5; fixedTicks >= 6; fixedTicks -= 6)
            {
                Time.deltaTime = FixedTime;
                foreach (MonoBehaviour s in Scripts()) { s.Send("FixedUpdate"); }
                Physics();
            }
            Time.deltaTime = FrameTime;
            foreach (MonoBehaviour s in Scripts()) { s.Send("Update"); }
            foreach (var timer in timers.Where(t => t.time <= Time.time).ToList())
            {
                timers.Remove(timer);
                if (timer.target) { timer.target.Send(timer.method); }
            }
            destroying.ForEach(Kill);
            objects.RemoveAll(g => !g);
            destroying.Clear();
            Input.EndFrame();
        }

        // Moves the bodies, then sends OnTriggerEnter/Exit to both objects' scripts when two boxes
        // start or stop overlapping: one a trigger, one with a Rigidbody on it or a parent.
        private static void Physics()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) { body.transform.position += body.velocity * FixedTime; }
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            Rigidbody[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (bodies[i] || bodies[j]) && bodies[i] != bodies[j] && a.Overlaps(b)) { now.Add((a, b)); }
                }
            }
            foreach (var (a, b) in now.Except(touching).ToList()) { Message("OnTriggerEnter", a, b); }
            foreach (var (a, b) in touching.Except(now).ToList()) { Message("OnTriggerExit", a, b); }
            touching = now;
        }

        private static void Message(string message, Collider a, Collider b)
        {
            if (!a || !b) { return; }
            a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send(message, b));
            b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Send(message, a));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads the scene on the next frame, in place of every object of the current one.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Engine.Request(sceneBuildIndex); }

        public static void LoadScene(string sceneName) { Engine.Request(sceneName); }
    }
}
