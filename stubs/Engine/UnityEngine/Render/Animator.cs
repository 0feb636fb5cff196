// Stand-in for the Unity engine: UnityEngine.Animator, keeping the parameters set (no animation is played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<string, bool> m_Bools;

        private Dictionary<string, bool> Bools
        {
            get
            {
                if (m_Bools == null)
                {
                    m_Bools = new Dictionary<string, bool>();
                }
                return m_Bools;
            }
        }

        public void SetBool(string name, bool value)
        {
            Bools[name] = value;
        }

        // As in Unity, a trigger reads as a bool; with no state machine here it stays set until ResetTrigger.
        public bool GetBool(string name)
        {
            bool value;
            return Bools.TryGetValue(name, out value) && value;
        }

        public void SetTrigger(string name)
        {
            Bools[name] = true;
        }

        public void ResetTrigger(string name)
        {
            Bools[name] = false;
        }
    }
}
