/*
 * Keeps each product's and each currency's key/value dictionary as one PlayerPrefs string. Set
 * encodes the dictionary into that string. Get decodes it and lays it over the caller's defaults.
 * Save asks PlayerPrefs to write pending changes to disk.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

namespace AlbeTix
{
	namespace Store
	{
		/// <summary>
		/// StoragePlayerPrefs: keeps each product and currency in one PlayerPrefs string, under
		/// "Store.Product.{id}" or "Store.Currency.{id}". The value holds the dictionary as
		/// key=value pairs joined by '&amp;', each key and value escaped with Uri.EscapeDataString.
		/// </summary>
		public class StoragePlayerPrefs : MonoBehaviour
		{
			/// <summary>
			/// The two prefixes keep a product and a currency with the same id apart, e.g. id
			/// "coin" is stored as "Store.Product.coin" and as "Store.Currency.coin".
			/// </summary>
			private const string ProductPrefix = "Store.Product.";
			private const string CurrencyPrefix = "Store.Currency.";

			public void SetProduct(string id, Dictionary<string, string> keys)
			{
				Set(ProductPrefix + id, keys);
			}

			public Dictionary<string, string> GetProduct(string id, Dictionary<string, string> defaults)
			{
				return Get(ProductPrefix + id, defaults);
			}

			public void SetCurrency(string id, Dictionary<string, string> keys)
			{
				Set(CurrencyPrefix + id, keys);
			}

			public Dictionary<string, string> GetCurrency(string id, Dictionary<string, string> defaults)
			{
				return Get(CurrencyPrefix + id, defaults);
			}

			public void Save()
			{
				PlayerPrefs.Save();
			}

			private void Set(string key, Dictionary<string, string> keys)
			{
				PlayerPrefs.SetString(key, Encode(keys));
			}

			/// <summary>
			/// Answers the defaults when nothing is stored; otherwise the stored pairs over the defaults.
			/// </summary>
			private Dictionary<string, string> Get(string key, Dictionary<string, string> defaults)
			{
				if (!PlayerPrefs.HasKey(key))
				{
					// With nothing stored, the caller's own defaults object comes back uncopied,
					// and it may be null.
					return defaults;
				}

				// Copies the defaults so they are never changed. Stored pairs overwrite the copy,
				// and default keys missing from storage survive: defaults {Stock=0, X=1} with
				// stored "Stock=3" give {Stock=3, X=1}.
				Dictionary<string, string> keys = (defaults != null) ? new Dictionary<string, string>(defaults) : new Dictionary<string, string>();

				foreach (KeyValuePair<string, string> entry in Decode(PlayerPrefs.GetString(key)))
				{
					keys[entry.Key] = entry.Value;
				}

				return keys;
			}

			private static string Encode(Dictionary<string, string> keys)
			{
				StringBuilder sb = new StringBuilder();

				if (keys != null)
				{
					foreach (KeyValuePair<string, string> entry in keys)
					{
						// The '&' goes only between pairs, so a null or empty dictionary encodes
						// to an empty string.
						if (sb.Length > 0)
						{
							sb.Append('&');
						}

						// Escaping turns any '&' or '=' inside a key or value into %26 or %3D, so
						// Decode's split cannot cut through them.
						sb.Append(Uri.EscapeDataString(entry.Key));
						sb.Append('=');
						// A null value is written as empty and reads back as "", not null.
						sb.Append(Uri.EscapeDataString(entry.Value ?? string.Empty));
					}
				}

				return sb.ToString();
			}

			private static Dictionary<string, string> Decode(string data)
			{
				Dictionary<string, string> keys = new Dictionary<string, string>();

				if (string.IsNullOrEmpty(data))
				{
					return keys;
				}

				foreach (string pair in data.Split('&'))
				{
					int i = pair.IndexOf('=');

					// A piece with no '=' is skipped, and a key that repeats keeps its last value.
					if (i < 0)
					{
						continue;
					}

					keys[Uri.UnescapeDataString(pair.Substring(0, i))] = Uri.UnescapeDataString(pair.Substring(i + 1));
				}

				return keys;
			}
		}
	}
}
