// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Inspector-like bindings: serialized, so Instantiate's copy keeps them (still pointing at the original targets).
        private List<UnityAction> PersistentCalls = new List<UnityAction>();

        // Runtime listeners: not serialized, so a clone starts without them.
        [NonSerialized] private List<UnityAction> Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        public void AddPersistentListener(UnityAction call)
        {
            PersistentCalls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in PersistentCalls.ToArray())
            {
                call?.Invoke();
            }
            foreach (UnityAction call in Calls.ToArray())
            {
                call?.Invoke();
            }
        }
    }
}
