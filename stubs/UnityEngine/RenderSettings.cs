// Stand-in for UnityEngine.RenderSettings (Unity engine): the scene's fog, ambient light and skybox values.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Material skybox { get; set; }
        public static Color fogColor { get; set; }
        public static float fogDensity { get; set; }
        public static Color ambientSkyColor { get; set; }
        public static Color ambientEquatorColor { get; set; }
        public static Color ambientGroundColor { get; set; }
    }
}
