// Stand-in for the Unity engine: UnityEngine.Animator, keeping the parameters set (no animation is played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] private readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            m_Bools[name] = value;
        }

        // As in Unity, a trigger reads as a bool; with no state machine here it stays set.
        public bool GetBool(string name)
        {
            return m_Bools.TryGetValue(name, out bool value) && value;
        }

        public void SetTrigger(string name)
        {
            m_Bools[name] = true;
        }
    }
}
