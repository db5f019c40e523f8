// Stand-in for the Unity engine's Material: a shader and the property values set on it (kept, not rendered).
// HasProperty answers true: the blank shader takes any property.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            m_Properties = new Dictionary<string, object>(source.m_Properties);
        }

        internal Material()
        {
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        /// <summary>
        /// Unity answers true only for properties that the material's shader declares.
        /// </summary>
        public bool HasProperty(string propertyName)
        {
            return true;
        }

        public void SetFloat(string propertyName, float value)
        {
            m_Properties[propertyName] = value;
        }

        public void SetInt(string propertyName, int value)
        {
            m_Properties[propertyName] = (float)value;
        }

        public void SetColor(string propertyName, Color value)
        {
            m_Properties[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            object value;
            return m_Properties.TryGetValue(propertyName, out value) && value is Color ? (Color)value : Color.white;
        }

        public void SetTexture(string propertyName, Texture value)
        {
            m_Properties[propertyName] = value;
        }

        public Texture GetTexture(string propertyName)
        {
            object value;
            return m_Properties.TryGetValue(propertyName, out value) ? value as Texture : null;
        }
    }
}
