// Stand-in for UnityEngine.EventSystems.PointerEventData: where a touch or click is and where it went down, in pixels.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        /// <summary>The pointer's current position.</summary>
        public Vector2 position { get; set; }

        /// <summary>The position where the pointer went down.</summary>
        public Vector2 pressPosition { get; set; }
    }
}
