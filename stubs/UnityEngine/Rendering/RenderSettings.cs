// Stand-in for UnityEngine.RenderSettings: the scene's fog, ambient light and skybox, kept as plain values; nothing is drawn.
namespace UnityEngine
{
    public sealed class RenderSettings
    {
        /// <summary>
        /// These statics hold their values across scene loads, unlike Unity, where each loaded
        /// scene brings its own render settings.
        /// </summary>
        private static bool s_Fog;
        private static FogMode s_FogMode = FogMode.ExponentialSquared;
        private static Color s_FogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        private static float s_FogDensity = 0.01f;
        private static float s_FogStartDistance;
        private static float s_FogEndDistance = 300f;
        private static Color s_AmbientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
        private static Material s_Skybox;

        private RenderSettings()
        {
        }

        public static bool fog { get { return s_Fog; } set { s_Fog = value; } }
        public static FogMode fogMode { get { return s_FogMode; } set { s_FogMode = value; } }
        public static Color fogColor { get { return s_FogColor; } set { s_FogColor = value; } }
        public static float fogDensity { get { return s_FogDensity; } set { s_FogDensity = value; } }
        public static float fogStartDistance { get { return s_FogStartDistance; } set { s_FogStartDistance = value; } }
        public static float fogEndDistance { get { return s_FogEndDistance; } set { s_FogEndDistance = value; } }
        public static Color ambientLight { get { return s_AmbientLight; } set { s_AmbientLight = value; } }
        public static Material skybox { get { return s_Skybox; } set { s_Skybox = value; } }
    }
}
