// Stand-in for the Unity engine's ParticleSystemSimulationSpace: whether particles move with their object.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1
    }
}
