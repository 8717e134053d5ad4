// Stand-in for the Unity engine's player loop: a frame on a fixed step of game time, driven by
// the host and by tests, with coroutines, Invoke and end-of-frame destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameStep = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        public static int frameCount { get; private set; }
        public static bool quit { get; private set; }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string methodName;
            public float time;
            public float repeatRate;
            public Action action;
        }

        // Runs an action after a delay in game time: the stand-ins' way to answer later.
        public static void Later(float delay, Action action)
        {
            invokes.Add(new Invocation { action = action, time = Time.time + delay, repeatRate = -1f });
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameStep); i > 0 && !quit; i--) Step();
        }

        public static void Step()
        {
            frameCount++;
            // Each frame is exactly 0.02 s of game time, whatever the real clock does, and
            // FixedUpdate below runs once per frame, where Unity may run it zero or several times.
            Time.deltaTime = FrameStep * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started))
            {
                if (!mb.isLive) continue;
                mb.started = true;
                mb.Call("Start");
            }
            Send("FixedUpdate");
            Send("Update");

            foreach (Invocation i in invokes.ToArray())
            {
                if (i.time > Time.time || !invokes.Contains(i)) continue;
                if (i.repeatRate < 0) invokes.Remove(i);
                else i.time += Math.Max(i.repeatRate, FrameStep);
                if (i.action != null) i.action();
                else if (i.owner) i.owner.Call(i.methodName);
            }
            ResumeCoroutines(false);
            ResumeCoroutines(true);
            // OnGUI gets one call per frame here; Unity calls it once for each GUI event, layout
            // and repaint at least.
            Send("OnGUI");

            foreach (GameObject go in destroyQueue.ToArray()) Remove(go);
            destroyQueue.Clear();
            Input.keysDown.Clear();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.live).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
        }

        public static void Send(string message, object value = null)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.isLive && mb.started) mb.Call(message, value);
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.Ready(endOfFrame)) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == (object)owner && (methodName == null || c.methodName == methodName)) c.done = true;
            }
        }

        static void Remove(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
            go.activeSelf = false;
            go.Refresh();
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            go.transform.SetParentSilently(null);
            objects.Remove(go);
            invokes.RemoveAll(i => i.owner != null && i.owner.gameObject == go);
        }

        // The app leaves: OnApplicationQuit on every object, then Application.quitting.
        public static void Quit()
        {
            if (quit) return;
            Send("OnApplicationQuit");
            Application.RaiseQuitting();
            quit = true;
        }

        // A fresh, empty scene at time zero, for a new run of the game in the same process.
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            Input.keysDown.Clear();
            Input.touches = new Touch[0];
            Time.time = 0f;
            Time.timeScale = 1f;
            AudioListener.volume = 1f;
            frameCount = 0;
            quit = false;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string methodName;
        internal bool done;
        object waitFor;
        float resumeTime;
        int resumeFrame;

        internal bool Ready(bool endOfFrame)
        {
            if (!owner || !owner.gameObject.live)
            {
                done = true;
                return false;
            }
            switch (waitFor)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= resumeTime - 0.0001f;
                case Coroutine inner: return !endOfFrame && inner.done;
                default: return !endOfFrame && EngineLoop.frameCount >= resumeFrame;
            }
        }

        internal void Step()
        {
            try
            {
                done = !routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                done = true;
            }
            if (done) return;
            waitFor = routine.Current;
            resumeFrame = EngineLoop.frameCount + 1;
            if (waitFor is WaitForSeconds w) resumeTime = Time.time + w.seconds;
            if (waitFor is IEnumerator nested) waitFor = owner.StartCoroutine(nested);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}
