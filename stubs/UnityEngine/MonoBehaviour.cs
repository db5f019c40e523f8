// Stand-in for the Unity engine's MonoBehaviour: a script component; the engine calls its Awake/OnEnable/
// Start/Update/LateUpdate/OnDisable/OnDestroy methods by name, and runs its coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = Messages.Call(this, methodName, null, true) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return EngineHost.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineHost.StopAllCoroutines(this);
        }
    }
}
