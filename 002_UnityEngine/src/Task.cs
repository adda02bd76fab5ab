/*
 * Wraps a coroutine in a TaskManager.TaskState and forwards start, stop, pause and resume calls to
 * it, along with its running and paused state. The state's finish notice is passed on through the
 * Finished event with its manual flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CoroutineTasks;

public class Task
{
    public delegate void FinishedHandler(bool manual);

    private TaskManager.TaskState task;

    /// <summary>
    /// 任务是否正在执行
    /// </summary>
    public bool Running
    {
        get
        {
            return task.Running;
        }
    }
    /// <summary>
    /// 任务是否已经暂停
    /// </summary>
    public bool Paused
    {
        get
        {
            return task.Paused;
        }
    }

    /// <summary>
    /// 当Task完成时，会调用Finished 回调
    /// </summary>
    public event FinishedHandler Finished;

    /// <summary>
    /// Starts at once unless autoStart is false, in which case Start must be called later.
    /// </summary>
    public Task(IEnumerator c, bool autoStart = true)
    {
        task = TaskManager.CreateTask(c, true);
        task.Finished += TaskFinished;

        if (autoStart)
            Start();
    }

    public void Start()
    {
        task.Start();
    }

    public void Stop()
    {
        task.Stop();
    }

    public void Pause()
    {
        task.Pause();
    }

    public void Unpause()
    {
        task.Unpause();
    }

    private void TaskFinished(bool manual)
    {
        // Copied to a local, so an unsubscribe between the check and the call can't leave a null
        // delegate.
        FinishedHandler handler = Finished;
        if (handler != null)
            handler(manual);
    }
}
