// Stand-in for UnityEngine.Renderer (Unity engine): keeps its materials and property block, draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material _instanced;
        private MaterialPropertyBlock _block;

        public bool enabled = true;
        public Material sharedMaterial;

        // As in Unity, the first read of material gives this renderer its own copy of the shared material.
        public Material material {
            get {
                if (sharedMaterial != null && _instanced != sharedMaterial) {
                    _instanced = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    sharedMaterial = _instanced;
                }
                return sharedMaterial;
            }
            set {
                sharedMaterial = value;
                _instanced = value;
            }
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            _block = new MaterialPropertyBlock();
            _block.CopyFrom(properties);
        }
    }
}
