// Stand-in of Behavior Designer: BehaviorTree runs the task tree of an ExternalBehaviorTree read from a data file.
//
// Data file Resources/Behavior/<key>.json holds the root task. A task is {"task": type name, "children": [...]} plus
// its fields: "Selector"/"Sequence" take children, "Wait" takes "waitTime" (seconds), "HasReceivedEvent" takes
// "eventName"; the game's tasks are found by class name. A field of a SharedVariable type (SharedTransform,
// SharedVector3) takes the name of a tree variable, one instance per name in each tree; other fields take JSON values
// as in prefabs (enums by name). Example:
// {"task":"Selector","children":[{"task":"Sequence","children":[{"task":"CheckPlayerIsRange","rangeType":"AttackRange",
// "Target":"Target"},{"task":"ActorRotationAction","Target":"Target"}]},{"task":"Wait","waitTime":2}]}
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BehaviorDesigner.Runtime.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public abstract class SharedVariable
    {
        public abstract void SetValue(object value);
    }

    public abstract class SharedVariable<T> : SharedVariable
    {
        public T Value { get; set; }
        public override void SetValue(object value) => Value = (T)value;
    }

    public class SharedTransform : SharedVariable<Transform>
    {
    }

    public class SharedVector3 : SharedVariable<Vector3>
    {
    }

    public class ExternalBehaviorTree : ScriptableObject
    {
        internal JObject root;

        // Registered when the assembly loads: nothing of this file runs before the first Resources.Load of a tree.
#pragma warning disable CA2255
        [ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register() => Resources.readers[typeof(ExternalBehaviorTree)] = (json, name) => new ExternalBehaviorTree { name = name, root = (JObject)json };
    }

    // Ticks once a frame with a fresh instance of every task. Disabling it ends the running tasks; enabled again (with
    // StartWhenEnabled) it starts over from the root, as Behavior Designer does by default.
    public class BehaviorTree : MonoBehaviour
    {
        public bool StartWhenEnabled = true;
        public bool RestartWhenComplete;
        ExternalBehaviorTree external;
        Task root;
        bool running;
        readonly List<Task> tasks = new List<Task>();
        readonly Dictionary<string, SharedVariable> variables = new Dictionary<string, SharedVariable>();

        public ExternalBehaviorTree ExternalBehavior
        {
            get => external;
            set
            {
                root?.Stop();
                root = null;
                running = false;
                external = value;
                if (StartWhenEnabled) EnableBehavior();
            }
        }

        public void EnableBehavior()
        {
            if (running || external == null) return;
            if (root == null)
            {
                tasks.Clear();
                variables.Clear();
                root = Build(external.root);
                foreach (var t in tasks) t.OnAwake();
            }
            running = true;
        }

        public void SendEvent(string name)
        {
            foreach (var t in tasks.OfType<HasReceivedEvent>())
                if (t.registered && t.eventName == name) t.received = true;
        }

        void OnEnable()
        {
            if (StartWhenEnabled) EnableBehavior();
        }

        void OnDisable()
        {
            root?.Stop();
            running = false;
        }

        void Update()
        {
            if (running && root.Tick() != TaskStatus.Running && !RestartWhenComplete) running = false;
        }

        Task Build(JObject json)
        {
            string name = (string)json["task"];
            var type = Serializer.FindType("BehaviorDesigner.Runtime.Tasks." + name) ?? Serializer.FindType(name) ?? throw new Exception("Unknown task type " + name);
            var task = (Task)Activator.CreateInstance(type);
            task.owner = this;
            tasks.Add(task);
            foreach (var p in json.Properties())
            {
                var field = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (p.Name == "children") ((Composite)task).children.AddRange(p.Value.Select(c => Build((JObject)c)));
                else if (p.Name != "task" && !typeof(SharedVariable).IsAssignableFrom(field?.FieldType)) Serializer.SetMember(task, p.Name, p.Value, transform);
            }
            // A shared field not named in the file gets an instance of its own.
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => typeof(SharedVariable).IsAssignableFrom(f.FieldType)))
            {
                string key = (string)json[f.Name];
                if (key == null) f.SetValue(task, Activator.CreateInstance(f.FieldType));
                else
                {
                    if (!variables.TryGetValue(key, out var v)) variables[key] = v = (SharedVariable)Activator.CreateInstance(f.FieldType);
                    f.SetValue(task, v);
                }
            }
            return task;
        }
    }
}

namespace BehaviorDesigner.Runtime.Tasks
{
    public enum TaskStatus { Failure, Success, Running }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TaskDescriptionAttribute : Attribute
    {
        public TaskDescriptionAttribute(string description) { }
    }

    public abstract class Task
    {
        internal BehaviorTree owner;
        internal bool running;

        public Transform transform => owner.transform;

        public virtual void OnAwake() { }
        public virtual void OnStart() { }
        public virtual TaskStatus OnUpdate() => TaskStatus.Success;
        public virtual void OnEnd() { }

        // One tick: OnStart when the task (re)starts, then OnUpdate, and OnEnd once it has finished.
        internal TaskStatus Tick()
        {
            if (!running)
            {
                running = true;
                OnStart();
            }
            var status = OnUpdate();
            if (status != TaskStatus.Running)
            {
                running = false;
                OnEnd();
            }
            return status;
        }

        // Ends a running task, children first.
        internal virtual void Stop()
        {
            if (!running) return;
            running = false;
            OnEnd();
        }
    }

    public abstract class Action : Task
    {
    }

    public abstract class Conditional : Task
    {
    }

    // Runs its children in order within one tick; a Running child resumes the next tick.
    internal abstract class Composite : Task
    {
        internal readonly List<Task> children = new List<Task>();
        int index;

        public override void OnStart() => index = 0;

        // Moves to the next child while children end with `next`; any other status ends the composite with it.
        protected TaskStatus Run(TaskStatus next)
        {
            for (; index < children.Count; index++)
            {
                var status = children[index].Tick();
                if (status != next) return status;
            }
            return next;
        }

        internal override void Stop()
        {
            foreach (var c in children) c.Stop();
            base.Stop();
        }
    }

    internal sealed class Sequence : Composite
    {
        public override TaskStatus OnUpdate() => Run(TaskStatus.Success);
    }

    internal sealed class Selector : Composite
    {
        public override TaskStatus OnUpdate() => Run(TaskStatus.Failure);
    }

    internal sealed class Wait : Action
    {
        public float waitTime = 1;
        float startTime;

        public override void OnStart() => startTime = Time.time;
        public override TaskStatus OnUpdate() => Time.time - startTime >= waitTime - 1e-4f ? TaskStatus.Success : TaskStatus.Running;
    }

    // Succeeds once for each SendEvent of its name received since it first started.
    internal sealed class HasReceivedEvent : Conditional
    {
        public string eventName = "";
        internal bool registered, received;

        public override void OnStart() => registered = true;
        public override TaskStatus OnUpdate() => received ? TaskStatus.Success : TaskStatus.Failure;

        public override void OnEnd()
        {
            if (received) registered = false;
            received = false;
        }
    }
}
