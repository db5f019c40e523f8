// Stand-in for the Unity engine's Animator: keeps its controller, settings and parameters; animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1f;

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return hash;
            }
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer)
        {
            Play(stateName, layer, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
        }

        public void CrossFade(string stateName, float transitionDuration)
        {
            Play(stateName);
        }

        public void CrossFade(string stateName, float transitionDuration, int layer)
        {
            Play(stateName, layer);
        }

        public void SetBool(string name, bool value)
        {
            m_Parameters[StringToHash(name)] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return m_Parameters.TryGetValue(StringToHash(name), out value) && value is bool && (bool)value;
        }

        public void SetInteger(string name, int value)
        {
            m_Parameters[StringToHash(name)] = value;
        }

        public int GetInteger(string name)
        {
            object value;
            return m_Parameters.TryGetValue(StringToHash(name), out value) && value is int ? (int)value : 0;
        }

        public void SetFloat(string name, float value)
        {
            m_Parameters[StringToHash(name)] = value;
        }

        public float GetFloat(string name)
        {
            object value;
            return m_Parameters.TryGetValue(StringToHash(name), out value) && value is float ? (float)value : 0f;
        }

        public void SetTrigger(string name)
        {
            m_Parameters[StringToHash(name)] = true;
        }

        public void ResetTrigger(string name)
        {
            m_Parameters.Remove(StringToHash(name));
        }
    }
}
