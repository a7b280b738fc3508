// Stand-in for the UI Extensions HorizontalScrollSnap: paging as in ScrollSnapBase.
namespace UnityEngine.UI.Extensions
{
	public class HorizontalScrollSnap : ScrollSnapBase
	{
	}
}
