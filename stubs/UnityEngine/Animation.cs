// Stand-in for the Unity engine (UnityEngine.Animator), not the engine: no animation runs; parameters, triggers and the played state are recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the bool parameters, the set triggers and the last state asked for by Play.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        private readonly HashSet<string> triggers = new HashSet<string>();

        /// <summary>Stand-in readback: the state name of the last Play call, null before any.</summary>
        public string currentState { get; private set; }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        /// <summary>Stand-in readback: whether the trigger is set (no transition ever consumes it).</summary>
        public bool GetTrigger(string name)
        {
            return triggers.Contains(name);
        }

        public void Play(string stateName)
        {
            currentState = stateName;
        }
    }
}
