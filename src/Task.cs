using UnityEngine;
using System.Collections;

// Handles a single coroutine
public class Task
{
    // Internal manager, handles the actual coroutine
    private TaskManager.TaskState task;

    // Get if the coroutine is running or not
    public bool Running
    {
        get
        {
            return task.Running;
        }
    }

    // Get if the coroutine is paused or not
    public bool Paused
    {
        get
        {
            return task.Paused;
        }
    }

    // Called when the task has finished
    public event FinishedHandler Finished;
    /// <summary>
    /// manual is passed through unchanged from TaskState.
    /// </summary>
    public delegate void FinishedHandler(bool manual);

    // Creates a new task. Can be optionally paused
    public Task(IEnumerator c, bool autoStart = true)
    {
        // TaskManager creates and runs the coroutine. This wrapper only forwards calls to it.
        task = TaskManager.CreateTask(c);
        // Subscribed before Start, so the handler is in place before the task can run.
        task.Finished += TaskFinished;

        if (autoStart)
        {
            Start();
        }
    }

    // Causes either the task to start even after being stopped, or starts a task that is paused
    public void Start()
    {
        task.Start();
    }

    // Stops the task, killing it permanently
    public void Stop()
    {
        task.Stop();
    }

    // Pause the task. Note that if it pauses inside a function that function will not be paused but the execution of future functions will. Only way to pause inside the current function is to use PauseTask()
    public void Pause()
    {
        task.Pause();
    }

    // Unpause a task that is paused. This does not apply to tasks that have not had PauseTask() called
    public void Unpause()
    {
        task.Unpause();
    }

    // *** EVENTS ***

    // Called when the task has finished
    private void TaskFinished(bool manual)
    {
        // No handler may be subscribed, and raising an event with none would throw.
        if(Finished!=null)
        {
            Finished(manual);   
        }
    }
}
