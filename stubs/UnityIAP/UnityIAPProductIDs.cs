// Stand-in for the game's Unity IAP wrapper: a product to register with the store.
namespace UnityIAP
{
	public class UnityIAPProductIDs
	{
		internal readonly string Id;
		internal readonly string GooglePlayId;

		public UnityIAPProductIDs(string id, string googlePlayId)
		{
			Id = id;
			GooglePlayId = googlePlayId;
		}
	}
}
