// Stand-in for the Unity player loop (not Unity's code): fixed frames of 1/30 s, each running the Starts
// due, the taps sent in, the Updates, the coroutines and Invokes due, then the end-of-frame destroys.
// The example and the tests drive it; Unity would run it by itself.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Player
    {
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<Action> inputs = new List<Action>();
        internal static long frame;

        /// <summary>Exceptions thrown by the game's callbacks: logged and the frame goes on, as in Unity.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static void Report(Exception e)
        {
            Errors.Add(e);
            Debug.LogError(e);
        }

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Starts a new scene: every object of the old one is destroyed, time starts again and the
        /// saved PlayerPrefs are read, as when the game starts.</summary>
        public static void NewScene()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            gameObjects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            keysDown.Clear();
            inputs.Clear();
            Errors.Clear();
            frame = 0;
            Time.time = 0;
            QuitRequested = false;
            PlayerPrefs.Load();
        }

        /// <summary>Runs the frames of the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Runs a tap's handler in the next frame, before the Updates, as Unity's event system
        /// does.</summary>
        public static void SendInput(Action handler)
        {
            inputs.Add(handler);
        }

        /// <summary>Holds the key down for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void Frame()
        {
            frame++;
            Time.time = frame * FrameTime;

            // behaviours holds them in the order they were created.
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && Alive(mb) && mb.awoken)
                {
                    mb.started = true;
                    mb.Message("Start");
                }
            }
            foreach (Action input in inputs.ToArray())
            {
                inputs.Remove(input);
                input();
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Alive(mb)) mb.Message("Update");
            }
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped || c.steppedFrame >= frame || Time.time + 1e-4 < c.resumeAt) continue;
                if (c.invoke != null)
                {
                    coroutines.Remove(c);
                    try
                    {
                        if (!c.owner.destroyed) c.invoke();
                    }
                    catch (Exception e)
                    {
                        Report(e);
                    }
                }
                else
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.stopped);
            keysDown.Clear();

            foreach (Object o in destroyQueue.ToArray())
            {
                if (o is GameObject go)
                {
                    go.DestroyNow();
                }
                else if (o is Component comp && !comp.destroyed)
                {
                    if (comp is MonoBehaviour mb)
                    {
                        if (mb.enabled && mb.awoken && comp.gameObject.activeInHierarchy) mb.Message("OnDisable");
                        mb.StopAllCoroutines();
                    }
                    comp.gameObject.components.Remove(comp);
                    comp.destroyed = true;
                }
            }
            destroyQueue.Clear();
            behaviours.RemoveAll(b => b.destroyed);
        }

        static bool Alive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        internal static Coroutine Start(Coroutine c)
        {
            if (!c.owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + c.owner.name + "' is inactive!");
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs a coroutine to its next yield; a WaitForSeconds resumes it after that game time,
        /// any other value next frame.</summary>
        static void Step(Coroutine c)
        {
            c.steppedFrame = frame;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                c.stopped = true;
                coroutines.Remove(c);
                Report(e);
                return;
            }
            if (!more || c.stopped)
            {
                c.stopped = true;
                coroutines.Remove(c);
                return;
            }
            var wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = wait != null ? Time.time + wait.seconds : 0;
        }
    }
}
