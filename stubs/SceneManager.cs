// Stand-in for the engine's player loop: builds the scene that Application.LoadLevel asks for from
// scenes, and runs its frames in the engine's order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        const float frameTime = 0.02f;
        public static Action[] scenes;
        public static bool quit;
        internal static int levelToLoad = -1;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();

        // One frame: Start where it is due, FixedUpdate, Update, the Invoke calls that are due, OnGUI,
        // then a requested scene load.
        public static void Frame(KeyCode key = KeyCode.None)
        {
            Input.down = key;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Send(null);
            Send("FixedUpdate");
            Send("Update");
            foreach (var call in invokes.Where(call => call.Item3 <= Time.time).ToList())
            {
                invokes.Remove(call);
                call.Item1.Send(call.Item2);
            }
            Send("OnGUI");
            Input.down = KeyCode.None;
            if (levelToLoad >= 0)
                Load();
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds && !quit; t += frameTime)
                Frame();
        }

        static void Send(string message)
        {
            foreach (Behaviour b in Object.FindObjectsOfType(typeof(Behaviour)))
            {
                if (!b.isActiveAndEnabled)
                    continue;
                if (!b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
                if (message != null)
                    b.Send(message);
            }
        }

        // Destroys the old scene's objects, builds the new one, then Awake and OnEnable.
        static void Load()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.activeInHierarchy)
                    foreach (Behaviour b in go.components.OfType<Behaviour>().Where(b => b.enabled))
                        b.Send("OnDisable");
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            invokes.Clear();
            Application.loadedLevel = levelToLoad;
            levelToLoad = -1;
            scenes[Application.loadedLevel]();
            foreach (Behaviour b in Object.FindObjectsOfType(typeof(Behaviour)))
            {
                b.Send("Awake");
                if (b.enabled)
                    b.Send("OnEnable");
            }
        }
    }
}
