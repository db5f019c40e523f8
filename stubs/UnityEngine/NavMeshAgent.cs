// Stand-in for the Unity engine's NavMeshAgent: the one moving part of the stand-in. Each frame
// (EngineHost.Step, after Update) an active, enabled agent with a destination walks its transform straight
// toward it at its speed, turns to face the way it goes, and stops at stoppingDistance.
using System.Collections.Generic;

namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        private static readonly List<NavMeshAgent> s_Agents = new List<NavMeshAgent>();

        private Vector3 m_Destination;
        private bool m_HasPath;
        private bool m_Stopped;

        public NavMeshAgent()
        {
            s_Agents.Add(this);
        }

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        /// <summary>
        /// Walk ignores acceleration and angularSpeed, so an agent moves at full speed at once and
        /// turns instantly; Unity speeds up by acceleration and turns at angularSpeed degrees per
        /// second.
        /// </summary>
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int walkableMask { get; set; } = -1;
        public bool updateRotation { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public Vector3 velocity { get; set; }

        public bool hasPath
        {
            get { return m_HasPath; }
        }

        // Straight-line distance left to the destination (0 without a path).
        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            // The target is taken at once and always succeeds here; Unity works the path out, can
            // take several frames to do so, and returns false when the request fails.
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return NavMesh.CalculatePath(transform.position, targetPosition, walkableMask, path);
        }

        public void ResetPath()
        {
            m_HasPath = false;
            velocity = Vector3.zero;
        }

        public void Stop()
        {
            m_Stopped = true;
            velocity = Vector3.zero;
        }

        public void Resume()
        {
            m_Stopped = false;
        }

        internal static void StepAll(float deltaTime)
        {
            s_Agents.RemoveAll(agent => agent.m_Destroyed);
            foreach (NavMeshAgent agent in s_Agents.ToArray())
            {
                agent.Walk(deltaTime);
            }
        }

        internal static void Clear()
        {
            s_Agents.Clear();
        }

        private void Walk(float deltaTime)
        {
            GameObject go = gameObject;
            if (go == null || go.m_IsAsset || !enabled || !go.activeInHierarchy)
            {
                return;
            }
            if (!m_HasPath || m_Stopped || deltaTime <= 0f)
            {
                velocity = Vector3.zero;
                return;
            }
            Transform t = transform;
            Vector3 position = t.position;
            Vector3 toTarget = m_Destination - position;
            float distance = toTarget.magnitude;
            if (distance <= stoppingDistance || distance < 1E-4f)
            {
                velocity = Vector3.zero;
                return;
            }
            float step = Mathf.Min(speed * deltaTime, distance - stoppingDistance);
            Vector3 direction = toTarget / distance;
            velocity = direction * (step / deltaTime);
            if (updatePosition)
            {
                t.position = position + direction * step;
            }
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (updateRotation && flat.sqrMagnitude > 1E-8f)
            {
                t.rotation = Quaternion.LookRotation(flat);
            }
        }
    }
}
