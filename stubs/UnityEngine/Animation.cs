// Stand-in for the Unity engine's Animation (legacy): keeps its clips as states (AddClip) and its settings;
// plays nothing. Enumerating it gives its states.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> m_States = new List<AnimationState>();

        public bool playAutomatically { get; set; } = true;

        public AnimationState this[string name]
        {
            get { return m_States.Find(state => state.name == name); }
        }

        public bool Play(string animation)
        {
            return this[animation] != null;
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }
    }
}
