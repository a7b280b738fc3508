// Stand-in for UnityEngine.AudioClip: a blank sound with no samples; nothing is played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>A blank clip: what Resources and the filling of serialized fields hand out.</summary>
        public AudioClip()
        {
        }
    }
}
