// Stand-in for the Unity engine: RectTransform, a Transform with a rectangle for UI layout.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 _sizeDelta = new Vector2(100f, 100f);

        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
    }
}
