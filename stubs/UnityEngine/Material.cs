// Stand-in for UnityEngine.Material (Unity engine): keeps its shader and property values by property id.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<int, object> _values = new Dictionary<int, object>();

        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            _values = new Dictionary<int, object>(source._values);
        }

        public Color color {
            get {
                var v = GetVector("_Color");
                return new Color(v.x, v.y, v.z, v.w);
            }
            set { SetColor("_Color", value); }
        }

        /// <summary>
        /// This is true only after the property has been set on this material. Unity answers from
        /// the shader's property list, so a fresh material here reports false even for properties
        /// its shader declares.
        /// </summary>
        public bool HasProperty(string name)
        {
            return _values.ContainsKey(Shader.PropertyToID(name));
        }

        public void SetFloat(string name, float value) { _values[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int nameID, float value) { _values[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { return Get<float>(nameID); }

        public void SetColor(string name, Color value) { _values[Shader.PropertyToID(name)] = new Vector4(value.r, value.g, value.b, value.a); }

        public void SetVector(string name, Vector4 value) { _values[Shader.PropertyToID(name)] = value; }
        public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int nameID) { return Get<Vector4>(nameID); }

        public void SetTexture(string name, Texture value) { _values[Shader.PropertyToID(name)] = value; }
        public Texture GetTexture(int nameID) { return Get<Texture>(nameID); }

        // Unity keeps a texture's scale and offset in the vector property NAME_ST (scale in xy, offset in zw).
        public void SetTextureScale(string name, Vector2 value)
        {
            var st = GetST(name);
            SetVector(name + "_ST", new Vector4(value.x, value.y, st.z, st.w));
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            var st = GetST(name);
            SetVector(name + "_ST", new Vector4(st.x, st.y, value.x, value.y));
        }

        private Vector4 GetST(string name)
        {
            return HasProperty(name + "_ST") ? GetVector(name + "_ST") : new Vector4(1, 1, 0, 0);
        }

        private T Get<T>(int nameID)
        {
            // An unset or differently typed property reads as the type's default here, so color is
            // (0,0,0,0) until it is set. Unity returns the shader's default value for a declared
            // property that was never set.
            return _values.TryGetValue(nameID, out var value) && value is T typed ? typed : default(T);
        }
    }
}
