// Stand-in for UnityEngine.Rendering.RenderTargetIdentifier (Unity engine): names a texture or a temporary render target.
namespace UnityEngine.Rendering
{
    public struct RenderTargetIdentifier
    {
        public readonly Texture texture;
        public readonly int nameID;

        public RenderTargetIdentifier(Texture tex)
        {
            texture = tex;
            nameID = 0;
        }

        public RenderTargetIdentifier(int nameID)
        {
            texture = null;
            this.nameID = nameID;
        }

        public static implicit operator RenderTargetIdentifier(int nameID)
        {
            return new RenderTargetIdentifier(nameID);
        }
    }
}
