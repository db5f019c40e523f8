// Stand-in for the Unity engine's Animation (legacy): keeps its settings and plays nothing.
namespace UnityEngine
{
    public class Animation : Behaviour
    {
        public bool playAutomatically { get; set; } = true;
        public AnimationClip clip { get; set; }

        public bool Play()
        {
            return true;
        }

        public bool Play(string animation)
        {
            return true;
        }

        public void Stop()
        {
        }

        public bool IsPlaying(string name)
        {
            return false;
        }

        public AnimationState this[string name]
        {
            get { return new AnimationState(); }
        }
    }
}
