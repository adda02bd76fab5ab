/*
 * CreateTask wraps an IEnumerator in a TaskState and, by default, starts it on one lazily made
 * TaskManager object that is kept across scene loads. The state's wrapper steps the enumerator
 * itself and passes each yielded value on to Unity. It waits frame by frame while paused and
 * raises Finished once the loop ends.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines on a persistent host, so they go on while the caller's object is inactive.
/// </summary>
public class TaskManager : MonoBehaviour
{
    public class TaskState
    {
        public delegate void FinishedHandler(bool manual);
        public event FinishedHandler Finished;

        private IEnumerator coroutine;
        private bool stopped;

        public bool Running { get; private set; }
        public bool Paused { get; private set; }
        public bool IsRuning => Running;

        public TaskState(IEnumerator c)
        {
            coroutine = c;
        }

        public void Start()
        {
            // A second Start while running is ignored, so the enumerator is never driven twice at
            // once.
            if (Running)
            {
                return;
            }
            Running = true;
            GetHost().StartCoroutine(CallWrapper());
        }

        public void Stop()
        {
            // Stopping takes effect at the wrapper's next loop check and marks the finish as
            // manual for Finished.
            stopped = true;
            Running = false;
        }

        public void Pause()
        {
            Paused = true;
        }

        public void Unpause()
        {
            Paused = false;
        }

        private IEnumerator CallWrapper()
        {
            while (Running)
            {
                if (Paused)
                {
                    yield return null;
                }
                else if (coroutine.MoveNext())
                {
                    yield return coroutine.Current;
                }
                else
                {
                    Running = false;
                }
            }
            // stopped is false when the enumerator simply ran out.
            Finished?.Invoke(stopped);
        }
    }

    private static TaskManager host;

    private static TaskManager GetHost()
    {
        if (host == null)
        {
            host = new GameObject("TaskManager").AddComponent<TaskManager>();
            DontDestroyOnLoad(host.gameObject);
        }
        return host;
    }

    public static TaskState CreateTask(IEnumerator coroutine, bool autoStart = true)
    {
        var state = new TaskState(coroutine);
        if (autoStart)
        {
            state.Start();
        }
        return state;
    }
}
