/*
 * Holds products and currencies in two lists. Adding an entry replaces the one with the same id;
 * lookups scan the list and return the first match or null. The properties hand out the live
 * lists, not copies.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AlbeTix
{
	namespace Store
	{
		/// <summary>
		/// Store: the catalogue of products and currencies, looked up by id.
		/// Adding an entry whose id is already present replaces it, so ids stay unique.
		/// </summary>
		public class Store : MonoBehaviour
		{
			private List<Product> m_products = new List<Product>();

			private List<Currency> m_currencies = new List<Currency>();

			public IEnumerable<Product> products
			{
				get
				{
					return m_products;
				}
			}

			public IEnumerable<Currency> currencies
			{
				get
				{
					return m_currencies;
				}
			}

			public void AddProduct(Product product)
			{
				if (product == null)
				{
					return;
				}

				// The replacement keeps the old entry's place in the list. Ids are compared
				// case-sensitively.
				int i = m_products.FindIndex(p => p.id == product.id);

				if (i >= 0)
				{
					m_products[i] = product;
				}
				else
				{
					m_products.Add(product);
				}
			}

			public void AddCurrency(List<Currency> currencyList)
			{
				if (currencyList == null)
				{
					return;
				}

				foreach (Currency currency in currencyList)
				{
					if (currency == null)
					{
						continue;
					}

					// If the incoming list itself repeats an id, its later entry replaces the
					// earlier one.
					int i = m_currencies.FindIndex(c => c.id == currency.id);

					if (i >= 0)
					{
						m_currencies[i] = currency;
					}
					else
					{
						m_currencies.Add(currency);
					}
				}
			}

			public Product FindProduct(string id)
			{
				foreach (Product p in m_products)
				{
					if (p.id == id)
					{
						return p;
					}
				}

				// No match answers null, so callers must check before use.
				return null;
			}

			public Currency FindCurrency(string id)
			{
				foreach (Currency c in m_currencies)
				{
					if (c.id == id)
					{
						return c;
					}
				}

				return null;
			}
		}
	}
}
