// Stand-in for UnityEngine.Rendering.LightEvent (Unity engine): where in a light's rendering a command buffer runs.
namespace UnityEngine.Rendering
{
    public enum LightEvent
    {
        AfterShadowMapPass = 1,
    }
}
