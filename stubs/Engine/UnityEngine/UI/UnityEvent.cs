// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        // Inspector-like bindings: serialized, so Instantiate's copy keeps them (still pointing at the original targets).
        [SerializeField] private List<UnityAction> m_PersistentCalls = new List<UnityAction>();

        // Runtime listeners: not serialized, so a clone starts without them.
        [NonSerialized] private List<UnityAction> m_Calls = new List<UnityAction>();

        private List<UnityAction> PersistentCalls
        {
            get
            {
                if (m_PersistentCalls == null)
                {
                    m_PersistentCalls = new List<UnityAction>();
                }
                return m_PersistentCalls;
            }
        }

        private List<UnityAction> Calls
        {
            get
            {
                if (m_Calls == null)
                {
                    m_Calls = new List<UnityAction>();
                }
                return m_Calls;
            }
        }

        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            Calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        public void AddPersistentListener(UnityAction call)
        {
            PersistentCalls.Add(call);
        }

        public int GetPersistentEventCount()
        {
            return PersistentCalls.Count;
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
