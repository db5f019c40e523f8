// Stand-in for the Unity engine's Animator: keeps its controller, settings and parameters; animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1f;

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

        /// <summary>
        /// Ignores transitionDuration and, like Play here, does nothing, while Unity blends into
        /// the state over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration, int layer)
        {
            Play(stateName, layer);
        }
    }
}
