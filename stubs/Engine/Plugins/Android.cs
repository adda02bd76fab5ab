// Stand-in of Unity's Android bridge for com.unity3d.player.UnityPlayer.currentActivity: the host's ad and analytics calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly List<(int frame, string obj, string method, string arg)> callbacks = new List<(int, string, string, string)>();
        // The values of a map from unityLogEventMap; null for the activity.
        readonly Dictionary<string, object> map;

        internal AndroidJavaObject(Dictionary<string, object> map = null)
        {
            this.map = map;
        }

        static AndroidJavaObject()
        {
            Runtime.BeforeUpdate += Deliver;
            Runtime.Resetting += callbacks.Clear;
        }

        public void Call(string methodName, params object[] args) => Call<object>(methodName, args);

        // The activity's methods: no ad is played and the host reports a full view on the next frame.
        public T Call<T>(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "put": map[(string)args[0]] = args[1]; break;
                case "unityLogEvent": Debug.Log("[analytics] " + args[0] + " " + args[1]); break;
                case "unityLogEventMap": return (T)(object)new AndroidJavaObject(new Dictionary<string, object>());
                case "unityIsEnabledAd": return (T)(object)true;
                case "unityShowAd":
                    Debug.Log("[ad] " + args[0] + " shown, watched to the end");
                    callbacks.Add((Time.frameCount, (string)args[1], (string)args[2], args[0] + "|0"));
                    break;
                default: throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            }
            return default;
        }

        // A map prints as Java's HashMap does.
        public override string ToString() => map == null ? base.ToString() : "{" + string.Join(", ", map.Select(p => p.Key + "=" + p.Value)) + "}";

        public void Dispose() { }

        // UnitySendMessage from the host: the named object's method, on the frame after the call.
        static void Deliver()
        {
            foreach (var c in callbacks.Where(c => c.frame < Time.frameCount).ToList())
            {
                callbacks.Remove(c);
                var go = GameObject.Find(c.obj);
                if (go == null) Debug.LogWarning("SendMessage: object " + c.obj + " not found!");
                else go.SendMessage(c.method, c.arg);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject();
    }
}
