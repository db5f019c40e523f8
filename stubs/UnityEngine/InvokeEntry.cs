// Part of the Unity engine stand-in: one pending MonoBehaviour.Invoke / InvokeRepeating call.
namespace UnityEngine
{
    internal sealed class InvokeEntry
    {
        internal MonoBehaviour m_Target;
        internal string m_MethodName;
        internal float m_DueTime;
        internal float m_RepeatRate;
        internal bool m_Cancelled;
    }
}
