// Stand-in for the Unity engine (not rebuilt, not available here): the Animator with its
// parameters, and the small controller that the host gives it in place of the controller asset:
// states, each current while a bool parameter is true, else the first (default) state; their
// StateMachineBehaviours, and a looping clip whose animation events go by name to the object.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimatorState[] states;
    }

    public class AnimatorState
    {
        public string name;
        /// <summary>The bool parameter that makes this state current; none for the default state.</summary>
        public string whileBool;
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        public AnimationClip clip;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public Object objectReferenceParameter;
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string name) => this.name != null && this.name == name;
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private AnimatorState current;
        private float stateTime;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;

        /// <summary>Stays set: no transition of the stand-in's controller consumes it.</summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is true;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = current?.name };

        /// <summary>States switch at once, so there is never a next state.</summary>
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo();

        internal void Step()
        {
            var states = runtimeAnimatorController?.states;
            if (states == null) return;
            var next = states.FirstOrDefault(s => s.whileBool != null && GetBool(s.whileBool)) ?? states[0];
            if (next != current)
            {
                if (current != null)
                    foreach (var b in current.behaviours) b.OnStateMachineExit(this, 0);
                current = next;
                stateTime = 0;
                foreach (var b in current.behaviours)
                {
                    b.OnStateMachineEnter(this, 0);
                    b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
                }
            }
            float from = stateTime;
            stateTime += Time.deltaTime;
            var clip = current.clip;
            if (clip == null) return;
            foreach (var e in clip.events)
                if (System.Math.Floor((stateTime - e.time) / clip.length) > System.Math.Floor((from - e.time) / clip.length))
                    gameObject.SendMessage(e.functionName, e.objectReferenceParameter);
        }

        public override string ToString() =>
            $"state {current?.name ?? "none"} " + string.Join(" ", parameters.OrderBy(p => p.Key).Select(p => $"{p.Key}={p.Value}"));
    }
}
