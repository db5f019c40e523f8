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
        public AnimationClip clip { get; set; }

        public AnimationState this[string name]
        {
            get { return m_States.Find(state => state.name == name); }
        }

        public int GetClipCount()
        {
            return m_States.Count;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            RemoveClip(newName);
            AnimationState state = new AnimationState();
            state.name = newName;
            state.clip = clip;
            state.length = clip != null ? clip.length : 0f;
            m_States.Add(state);
        }

        public void RemoveClip(string clipName)
        {
            m_States.RemoveAll(state => state.name == clipName);
        }

        // True when there is a state to play (default clip or the named state).
        public bool Play()
        {
            return clip != null || m_States.Count > 0;
        }

        public bool Play(string animation)
        {
            return this[animation] != null;
        }

        public void Stop()
        {
        }

        public IEnumerator GetEnumerator()
        {
            return m_States.ToArray().GetEnumerator();
        }
    }
}
