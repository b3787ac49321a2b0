// Stand-in for the Unity engine (UnityEngine.Events), not the engine: events keep listeners added in code and call them in order.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// A callback with no arguments.
    /// </summary>
    public delegate void UnityAction();

    /// <summary>
    /// A list of no-argument listeners; Invoke calls those present when it starts.
    /// </summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }
}
