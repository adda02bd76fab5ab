// Stand-in of Unity's Animator: a state machine read from the prefab's data, with StateMachineBehaviour callbacks.
// Prefab JSON:
//   "Animator":{"parameterNames":["Speed","AttackSpeed","IsAttack","EndJump"],"states":[
//     {"name":"Idle","loop":true},
//     {"name":"Attack","length":0.8,"trigger":"IsAttack","speed":"AttackSpeed","behaviours":["StateEventsBehaviour"]},
//     {"name":"Jump","loop":true,"trigger":"StartJump","exit":"EndJump","next":"Idle"}]}
// The first state is the default. "trigger" enters the state from any state; "exit" (a trigger) leaves it for "next"
// (default the first state), and so does the end of "length" seconds (default 1) unless "loop". "speed" names a
// float parameter that scales the state's time (1 until set). "behaviours" are StateMachineBehaviour type names, one
// instance each per state. Each frame after Update the animator takes the triggers set since (in order; one that
// leads nowhere is dropped), then advances time. Disabled, it is frozen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable]
        internal class State
        {
            public string name, trigger, exit, next, speed;
            public float length = 1;
            public bool loop;
            public string[] behaviours = new string[0];
            internal StateMachineBehaviour[] instances;
        }

        static readonly List<Animator> all = new List<Animator>();
        [SerializeField] internal string[] parameterNames = new string[0];
        [SerializeField] internal State[] states = new State[0];
        public bool applyRootMotion;
        readonly Dictionary<string, float> values = new Dictionary<string, float>();
        readonly List<string> triggers = new List<string>();
        State current;
        float time;

        static Animator()
        {
            Runtime.AfterUpdate += () =>
            {
                all.RemoveAll(a => a == null);
                foreach (var a in all.ToArray())
                    if (a.isActiveAndEnabled)
                    {
                        try { a.Tick(); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
            };
            Runtime.Resetting += all.Clear;
        }

        void Awake() => all.Add(this);

        // One instance per listed behaviour per state, made once.
        void Build()
        {
            foreach (var s in states)
                if (s.instances == null)
                    s.instances = s.behaviours.Select(n => (StateMachineBehaviour)Activator.CreateInstance(Serializer.FindType(n) ?? throw new ArgumentException("Unknown state behaviour " + n), true)).ToArray();
        }

        public AnimatorControllerParameter[] parameters => parameterNames.Select(n => new AnimatorControllerParameter { name = n }).ToArray();

        public void SetFloat(string name, float value) => values[name] = value;
        public void SetInteger(string name, int value) => values[name] = value;
        public void SetTrigger(string name)
        {
            if (!triggers.Contains(name)) triggers.Add(name);
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            Build();
            return states.SelectMany(s => s.instances).OfType<T>().ToArray();
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { m_Name = (current ?? states.FirstOrDefault())?.name };

        State Next(State s) => states.FirstOrDefault(x => x.name == s.next) ?? states[0];

        void Tick()
        {
            if (states.Length == 0) return;
            if (current == null) Enter(states[0]);
            var set = triggers.ToArray();
            triggers.Clear();
            foreach (var t in set)
            {
                var to = states.FirstOrDefault(s => s.trigger == t) ?? (current.exit == t ? Next(current) : null);
                if (to != null) Enter(to);
            }
            time += Time.deltaTime * (current.speed != null && values.TryGetValue(current.speed, out var v) ? v : 1);
            if (!current.loop && time >= current.length) Enter(Next(current));
        }

        // The old state's behaviours get OnStateExit, then the new one's OnStateEnter.
        void Enter(State s)
        {
            Build();
            if (current != null)
                foreach (var b in current.instances) b.OnStateExit(this, new AnimatorStateInfo { m_Name = current.name }, 0);
            current = s;
            time = 0;
            foreach (var b in s.instances) b.OnStateEnter(this, new AnimatorStateInfo { m_Name = s.name }, 0);
        }
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        public bool IsName(string name) => name == m_Name;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
