// Stand-in for UnityEngine.EventSystems.BaseEventData: the data an event handler gets.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}
