// Stand-in for the Unity engine's Transform: position, rotation and scale of a GameObject and its place
// in the hierarchy (parent, children, Find by name or path). On a blank placeholder, Find makes missing
// children on the spot, each inside a blank group of its own that lookups by name see through.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// World values are composed through each parent in turn: a point takes this transform's scale,
    /// then its rotation, then its offset, and lossyScale multiplies the local scales axis by axis
    /// without regard to rotation. InverseTransformPoint and the world scale kept by SetParent
    /// divide axis by axis, and a zero scale on an axis gives 0 there rather than an infinity.
    /// SetParent logs an error and does nothing when the new parent is this transform or lies below
    /// it. After any move it reports to EngineHost with the object's activeInHierarchy from before
    /// the move. In a path, empty parts are skipped and ".." climbs to the parent, so "a//b/../c"
    /// finds a/c.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        private Vector3 m_LocalPosition = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.identity;
        private Vector3 m_LocalScale = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; hasChanged = true; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
            set { localPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
            set { localRotation = m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
            set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
        }

        public bool hasChanged { get; set; }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null)
                {
                    t = t.m_Parent;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        // Moves this object under the parent (null: to the root); keeps the world pose when worldPositionStays.
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent)
            {
                return;
            }
            for (Transform t = parent; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Debug.LogError("Cannot parent a transform under itself: " + name);
                    return;
                }
            }
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = m_GameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = parent;
            if (parent != null)
            {
                parent.m_Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent != null ? parent.lossyScale : Vector3.one;
                localScale = new Vector3(SafeDivide(worldScale.x, parentScale.x), SafeDivide(worldScale.y, parentScale.y), SafeDivide(worldScale.z, parentScale.z));
            }
            hasChanged = true;
            EngineHost.OnParentChanged(m_GameObject, wasActive);
        }

        internal void DetachFromParent()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent = null;
            }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        // Finds a child by name or by path ("a/b/c") below this transform.
        public Transform Find(string name)
        {
            Transform found = FindExisting(name);
            if (found == null && m_GameObject.m_IsPlaceholder && !string.IsNullOrEmpty(name))
            {
                found = this;
                foreach (string part in name.Split('/'))
                {
                    if (part.Length == 0)
                    {
                        continue;
                    }
                    Transform next = found.FindDirectChild(part);
                    if (next == null)
                    {
                        // In a prefab an element sits in a group of its own (code toggles
                        // element.parent to show or hide the group), so a blank child gets a blank group.
                        GameObject group = GameObject.CreateChildOf(found, part + " (group)", true);
                        group.m_IsElementGroup = true;
                        next = GameObject.CreateChildOf(group.m_Transform, part, true).transform;
                    }
                    found = next;
                }
            }
            return found;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        internal Transform FindExisting(string path)
        {
            if (path == null)
            {
                return null;
            }
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                current = part == ".." ? current.m_Parent : current.FindDirectChild(part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        private Transform FindDirectChild(string childName)
        {
            foreach (Transform child in m_Children)
            {
                if (child.name == childName)
                {
                    return child;
                }
            }
            foreach (Transform child in m_Children)
            {
                if (child.m_GameObject.m_IsElementGroup)
                {
                    Transform found = child.FindDirectChild(childName);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return m_Parent != null ? m_Parent.TransformPoint(p) : p;
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = m_Parent != null ? m_Parent.InverseTransformPoint(point) : point;
            p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(SafeDivide(p.x, m_LocalScale.x), SafeDivide(p.y, m_LocalScale.y), SafeDivide(p.z, m_LocalScale.z));
        }

        public void Rotate(Vector3 eulerAngles)
        {
            Rotate(eulerAngles, Space.Self);
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self)
            {
                localRotation = m_LocalRotation * turn;
            }
            else
            {
                rotation = turn * rotation;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 1E-10f)
            {
                rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        private static float SafeDivide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }
    }
}
