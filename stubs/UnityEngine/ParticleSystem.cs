// Stand-in for the Unity engine's ParticleSystem: keeps its settings; emits nothing.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float playbackSpeed { get; set; } = 1f;
        public ParticleSystemSimulationSpace simulationSpace { get; set; }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
