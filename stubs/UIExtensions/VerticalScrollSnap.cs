// Stand-in for the UI Extensions VerticalScrollSnap: paging as in ScrollSnapBase.
namespace UnityEngine.UI.Extensions
{
	public class VerticalScrollSnap : ScrollSnapBase
	{
	}
}
