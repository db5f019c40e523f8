// Stand-in for the Unity engine's ParticleSystem: keeps its play state and settings; emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private bool m_Playing;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        public ParticleSystemSimulationSpace simulationSpace { get; set; }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            m_Playing = true;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                {
                    child.m_Playing = true;
                }
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>(true))
                {
                    child.m_Playing = false;
                }
            }
        }

        public void Clear()
        {
        }
    }
}
