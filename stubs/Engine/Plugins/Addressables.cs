// Stand-in of Unity Addressables: LoadSceneAsync reports progress over a few frames, then loads the scene from its data file.
using System;
using System.Collections.Generic;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance
    {
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    internal sealed class Operation
    {
        internal string key;
        internal int frames;
        internal float percent;
        internal bool done;
    }

    public struct AsyncOperationHandle<TObject>
    {
        internal Operation op;
        public float PercentComplete => op.percent;
        public bool IsDone => op.done;
    }
}

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        const int LoadFrames = 4;
        static readonly List<Operation> loading = new List<Operation>();

        static Addressables()
        {
            Runtime.FrameEnd += Step;
            Runtime.Resetting += loading.Clear;
        }

        public static AsyncOperationHandle<SceneInstance> LoadSceneAsync(object key, LoadSceneMode loadMode, bool activateOnLoad = true, int priority = 100)
        {
            var op = new Operation { key = key.ToString() };
            loading.Add(op);
            return new AsyncOperationHandle<SceneInstance> { op = op };
        }

        // At the end of each frame a load moves on a step; at the last it replaces the scene and is done.
        static void Step()
        {
            foreach (var op in loading.ToArray())
            {
                op.frames++;
                op.percent = op.frames / (float)LoadFrames;
                if (op.frames < LoadFrames) continue;
                loading.Remove(op);
                try { SceneManager.LoadScene(op.key); }
                catch (ArgumentException e) { Debug.LogException(e); }
                op.done = true;
            }
        }
    }
}
