/*
 * TaskManager wraps an IEnumerator in a TaskState that can be started, paused and stopped. Start
 * runs a wrapper coroutine on the one shared TaskManager object that CreateTask creates the first
 * time it is called. The wrapper advances the wrapped enumerator by hand, so pause and stop take
 * effect between its steps. When the loop ends, Finished is raised with whether Stop was called.
 */
using UnityEngine;
using System.Collections;

// Runs the coroutines of Tasks on an object of its own, so a task outlives the object that made it
public class TaskManager : MonoBehaviour
{
    public class TaskState
    {
        public bool Running
        {
            get
            {
                return running;
            }
        }

        public bool Paused
        {
            get
            {
                return paused;
            }
        }

        public delegate void FinishedHandler(bool manual);
        public event FinishedHandler Finished;

        IEnumerator coroutine;
        bool running;
        bool paused;
        bool stopped;

        public TaskState(IEnumerator c)
        {
            coroutine = c;
        }

        public void Pause()
        {
            paused = true;
        }

        public void Unpause()
        {
            paused = false;
        }

        public void Start()
        {
            running = true;
            // singleton is set only by CreateTask. A TaskState built with new and started before
            // any CreateTask call finds it null.
            singleton.StartCoroutine(CallWrapper());
        }

        public void Stop()
        {
            // The wrapper sees this only at its next loop check, after any yield already in
            // progress completes.
            stopped = true;
            running = false;
        }

        IEnumerator CallWrapper()
        {
            // The first step is taken on the next frame, not inside the call that started the task
            yield return null;
            while (running)
            {
                // While paused, the wrapper yields one frame at a time without moving the
                // enumerator, so it resumes at the same step.
                if (paused)
                {
                    yield return null;
                }
                else if (coroutine.MoveNext())
                {
                    // Current is passed on to Unity, so a yielded wait such as WaitForSeconds
                    // still delays the next step.
                    yield return coroutine.Current;
                }
                else
                {
                    running = false;
                }
            }

            FinishedHandler handler = Finished;
            if (handler != null)
            {
                // The handler gets true whenever Stop was called and false when the enumerator
                // simply ran out.
                handler(stopped);
            }
        }
    }

    static TaskManager singleton;

    public static TaskState CreateTask(IEnumerator coroutine)
    {
        if (singleton == null)
        {
            GameObject go = new GameObject("TaskManager");
            singleton = go.AddComponent<TaskManager>();
        }
        return new TaskState(coroutine);
    }
}
