// Stand-in for the Unity engine (UnityEngine): the host's part, which the engine does around the
// game's scripts. It loads the scene that was built (Awake on every behaviour, then Start), runs
// frames with the player's touches, and ends the application.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static float time;
        internal static int frame;
        public static bool quitting;

        // A new, empty scene.
        public static void Clear()
        {
            GameObject.scene.Clear();
            Routine.running.Clear();
            iTween.running.Clear();
            quitting = false;
        }

        public static void Load()
        {
            foreach (MonoBehaviour behaviour in Behaviours()) behaviour.Call("Awake");
            StartNew();
        }

        // One frame: Start on new behaviours, Update on active ones, then routines and tweens.
        public static void Frame(float deltaTime, params Touch[] touches)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frame++;
            Input.touches = touches;
            StartNew();
            foreach (MonoBehaviour behaviour in Behaviours()) behaviour.Call("Update");
            Routine.Advance();
            iTween.Advance(deltaTime);
        }

        // Sends OnApplicationQuit to every behaviour.
        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in Behaviours()) behaviour.Call("OnApplicationQuit");
        }

        // No tween runs and no routine resumes within a second.
        public static bool Settled
        {
            get { return iTween.running.Count == 0 && !Routine.running.Exists(r => r.wake < time + 1); }
        }

        public static bool InScene(GameObject gameObject)
        {
            return GameObject.scene.Contains(gameObject);
        }

        static void StartNew()
        {
            foreach (MonoBehaviour behaviour in Behaviours())
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
        }

        static MonoBehaviour[] Behaviours()
        {
            return GameObject.scene.Where(g => g.active).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }
    }
}
