// Stand-in for the game's Unity IAP wrapper (billing): prices come from a fixed catalogue; every purchase answers unpaid unless a test marked it paid.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace UnityIAP
{
	public class UnityIAPPurchaser
	{
		/// <summary>
		/// The store catalogue: product id (the eStoreId names) and price in dollars, in eStoreId
		/// order, so Adunion4Unity.getPrice can read a pack by its eStoreId value.
		/// </summary>
		internal static readonly KeyValuePair<string, float>[] Catalogue =
		{
			new KeyValuePair<string, float>("PackRewarded", 0f),
			new KeyValuePair<string, float>("PackCoins1", 0.99f),
			new KeyValuePair<string, float>("PackCoins2", 2.99f),
			new KeyValuePair<string, float>("PackCoins3", 4.99f),
			new KeyValuePair<string, float>("PackCoins4", 9.99f),
			new KeyValuePair<string, float>("StarterPack1", 1.99f),
			new KeyValuePair<string, float>("StarterPack2", 3.99f),
			new KeyValuePair<string, float>("RemoveAds", 2.99f),
			new KeyValuePair<string, float>("Revives", 0.99f),
			new KeyValuePair<string, float>("MultiplicadorCoins", 4.99f),
		};

		private static UnityIAPPurchaser _instance;
		private static readonly HashSet<string> _paidNext = new HashSet<string>();

		private readonly HashSet<string> _registered = new HashSet<string>();

		public static UnityIAPPurchaser Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new UnityIAPPurchaser();
				}
				return _instance;
			}
		}

		/// <summary>Registers the listed products found in the catalogue and answers true at once.</summary>
		public void InitializePurchasing(List<UnityIAPProductIDs> products, Action<bool> callback)
		{
			foreach (UnityIAPProductIDs p in products)
			{
				if (IndexOf(p.Id) >= 0)
				{
					_registered.Add(p.Id);
				}
				else
				{
					Debug.LogWarning("UnityIAP: unknown product " + p.Id + " (" + p.GooglePlayId + ")");
				}
			}
			Debug.Log("UnityIAP: initialized with " + _registered.Count + " products");
			if (callback != null)
			{
				callback(true);
			}
		}

		/// <summary>The price label of a registered product, empty for any other id.</summary>
		public string GetProductLocalizedPriceString(string id)
		{
			return _registered.Contains(id) ? PriceLabel(IndexOf(id)) : string.Empty;
		}

		/// <summary>The price of a registered product, 0 for any other id.</summary>
		public float GetProductPrice(string id)
		{
			return _registered.Contains(id) ? Catalogue[IndexOf(id)].Value : 0f;
		}

		/// <summary>
		/// The one purchase call. No payment can be made here: it answers false, unless a test
		/// called SetNextPurchasePaid for this id, which makes this one purchase answer true.
		/// </summary>
		public void BuyProduct(string id, Action<bool> callback)
		{
			bool paid = _paidNext.Remove(id);
			Debug.Log("UnityIAP: buy " + id + (paid ? ": paid" : ": not paid"));
			if (callback != null)
			{
				callback(paid);
			}
		}

		/// <summary>For tests only: the next BuyProduct of this id answers paid.</summary>
		public static void SetNextPurchasePaid(string id)
		{
			_paidNext.Add(id);
		}

		internal static int IndexOf(string id)
		{
			for (int i = 0; i < Catalogue.Length; i++)
			{
				if (Catalogue[i].Key == id)
				{
					return i;
				}
			}
			return -1;
		}

		internal static string PriceLabel(int index)
		{
			if (index < 0 || index >= Catalogue.Length)
			{
				return string.Empty;
			}
			return "$" + Catalogue[index].Value.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}
}
