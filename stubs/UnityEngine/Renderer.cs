// Stand-in for the Unity engine's Renderer: keeps its materials and settings; draws nothing. A renderer
// without materials gets one blank material when its material is asked for.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        /// <summary>
        /// A zero-size box at the object's position, unlike Unity's box around the rendered mesh.
        /// </summary>
        public Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        /// <summary>
        /// Unity copies the shared material for this renderer on access; this stub returns the
        /// shared one itself.
        /// </summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    Material blank = new Material((Shader)null);
                    blank.name = name;
                    m_Materials = new Material[] { blank };
                }
                return m_Materials[0];
            }
            set { SetFirst(value); }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { SetFirst(value); }
        }

        public Material[] materials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
        }

        private void SetFirst(Material value)
        {
            if (m_Materials.Length == 0)
            {
                m_Materials = new Material[] { value };
            }
            else
            {
                m_Materials[0] = value;
            }
        }
    }
}
