// Stand-in for the Unity engine's Coroutine: a running IEnumerator owned by a MonoBehaviour and stepped each frame.
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        private int m_YieldFrame;
        private float m_WaitUntil;
        private Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        // Ready to resume: a frame has passed since the yield and what it waits on is over.
        internal bool IsReady
        {
            get
            {
                if (m_Done || Time.frameCount <= m_YieldFrame)
                {
                    return false;
                }
                if (m_WaitFor != null)
                {
                    return m_WaitFor.m_Done;
                }
                return Time.time >= m_WaitUntil;
            }
        }

        // Runs the routine up to its next yield and records what it waits on.
        internal void Advance()
        {
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || m_Done)
            {
                m_Done = true;
                return;
            }
            object current = m_Routine.Current;
            m_YieldFrame = Time.frameCount;
            m_WaitUntil = float.MinValue;
            m_WaitFor = null;
            WaitForSeconds seconds = current as WaitForSeconds;
            if (seconds != null)
            {
                m_WaitUntil = Time.time + seconds.m_Seconds;
                return;
            }
            Coroutine other = current as Coroutine;
            if (other != null)
            {
                m_WaitFor = other;
                return;
            }
            IEnumerator nested = current as IEnumerator;
            if (nested != null)
            {
                m_WaitFor = EngineHost.StartCoroutine(m_Owner, nested);
            }
        }
    }
}
