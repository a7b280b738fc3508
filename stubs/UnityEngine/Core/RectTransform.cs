// Stand-in for the Unity engine: RectTransform, a Transform with a rectangle for UI layout.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 _sizeDelta = new Vector2(100f, 100f);
        internal Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 _pivot = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }
        public Vector2 anchorMin { get { return _anchorMin; } set { _anchorMin = value; } }
        public Vector2 anchorMax { get { return _anchorMax; } set { _anchorMax = value; } }
        public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }
        public Vector2 anchoredPosition
        {
            get { return new Vector2(_localPosition.x, _localPosition.y); }
            set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return _localPosition; } set { _localPosition = value; } }
        public Rect rect { get { return new Rect(-_sizeDelta.x * _pivot.x, -_sizeDelta.y * _pivot.y, _sizeDelta.x, _sizeDelta.y); } }
        public Vector2 offsetMin { get { return anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); } }
        public Vector2 offsetMax { get { return anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); } }

        public enum Axis { Horizontal = 0, Vertical = 1 }
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            if (axis == Axis.Horizontal) _sizeDelta.x = size; else _sizeDelta.y = size;
        }
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }
    }
}
