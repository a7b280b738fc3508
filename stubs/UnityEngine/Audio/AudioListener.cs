// Stand-in for UnityEngine.AudioListener: the ears of the scene, with the global volume; hears nothing.
namespace UnityEngine
{
    public class AudioListener : Behaviour
    {
        private static float s_Volume = 1f;

        /// <summary>The master volume of every AudioSource (except those that ignore it).</summary>
        public static float volume
        {
            get { return s_Volume; }
            set { s_Volume = value; }
        }
    }
}
