/*
 * Defines two serializable value types for a store: a currency, whose stock is the only field it
 * persists, and a set of six per-storefront purchase ids. The currency converts to and from a
 * string dictionary for storage. The id set copies its six fields into an array, and its checks
 * scan that array.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AlbeTix
{
	namespace Store
	{
		/// <summary>
		/// Currency
		/// </summary>
		[System.Serializable]
		public class Currency
		{
			[SerializeField]
			private string m_id;

			[SerializeField]
			private float m_stock;

			[SerializeField]
			private string m_name;

			public Currency(string id, float stock, string name)
			{
				this.id = id;
				this.stock = stock;
				this.name = name;
			}

			public string id
			{
				get
				{
					return m_id;
				}

				set
				{
					m_id = value;
				}
			}

			public float stock
			{
				get
				{
					return m_stock;
				}

				set
				{
					m_stock = value;
				}
			}

			public string name
			{
				get
				{
					return m_name;
				}

				set
				{
					m_name = value;
				}
			}

			/// <summary>
			/// Writes only the stock, under the key "Stock". Id and name are left out, so a restore
			/// depends on the caller matching entries by id.
			/// </summary>
			public virtual Dictionary<string, string> Serialize()
			{
				Dictionary<string, string> keys = new Dictionary<string, string>()
				{
					{"Stock", stock.ToString()}
				};

				return keys;
			}

			/// <summary>
			/// Returns false only for a null dictionary. A dictionary without "Stock" leaves stock
			/// unchanged and still returns true, and float.Parse throws if the stored text is not a
			/// number.
			/// </summary>
			public virtual bool Deserialize(Dictionary<string, string> keys)
			{
				if (keys == null)
				{
					return false;
				}
				
				if (keys.ContainsKey("Stock"))
				{
					stock = float.Parse(keys["Stock"]);
				}
				
				return true;
			}
		}

		/// <summary>
		/// IAP identifier
		/// </summary>
		[System.Serializable]
		public class IAPIdProvider
		{


			[SerializeField]
			private string m_googlePlay;
			[SerializeField]
			private string m_itunes;
			[SerializeField]
			private string m_amazon;
			[SerializeField]
			private string m_samsung;
			[SerializeField]
			private string m_yandex;
			[SerializeField]
			private string m_nokia;

			/// <summary>
			/// Not serialized, so it stays null until UpdateAll runs, and it can lag behind
			/// properties set directly. The slots are fixed in the order googlePlay, itunes,
			/// amazon, samsung, yandex, nokia.
			/// </summary>
			private string[] m_all;

			public IAPIdProvider(string gplay, string itunes, string amazon, string samsung, string yandex, string nokia)
			{
				Set(gplay, itunes, amazon, samsung, yandex, nokia);
			}

			public IAPIdProvider()
			{

			}

			public string googlePlay
			{
				get
				{
					return m_googlePlay;
				}

				set
				{
					m_googlePlay = value;
				}
			}

			public string itunes
			{
				get
				{
					return m_itunes;
				}

				set
				{
					m_itunes = value;
				}
			}

			public string amazon
			{
				get
				{
					return m_amazon;
				}

				set
				{
					m_amazon = value;
				}
			}

			public string samsung
			{
				get
				{
					return m_samsung;
				}

				set
				{
					m_samsung = value;
				}
			}

			public string yandex
			{
				get
				{
					return m_yandex;
				}

				set
				{
					m_yandex = value;
				}
			}

			public string nokia
			{
				get
				{
					return m_nokia;
				}

				set
				{
					m_nokia = value;
				}
			}

			public string[] all
			{
				get
				{
					return m_all;
				}
			}

			public void Set(string gplay, string itunes, string amazon, string samsung, string yandex, string nokia)
			{
				googlePlay = gplay;
				this.itunes = itunes;
				this.amazon = amazon;
				this.samsung = samsung;
				this.yandex = yandex;
				this.nokia = nokia;
				
				UpdateAll();
			}

			/// <summary>
			/// Refreshes the array first and counts null and empty strings as absent, so six empty
			/// ids give false.
			/// </summary>
			public bool AnyValidId()
			{
				UpdateAll();

				for(int i=0; i < all.Length; ++i)
				{
					if ((all[i] != null) && (all[i].Length > 0))
					{
						return true;
					}
				}

				return false;
			}

			public bool Contains(string iap)
			{
				UpdateAll();
				
				// Exact, case-sensitive match that skips null slots, so a null argument returns
				// false.
				for(int i=0; i < all.Length; ++i)
				{
					if ( (all[i] != null) && all[i].Equals(iap) )
					{
						return true;
					}
				}
				
				return false;
			}

			/// <summary>
			/// Allocates the six-slot array once, then overwrites every slot on each call.
			/// </summary>
			private void UpdateAll()
			{
				if (m_all == null)
				{
					m_all = new string[6];
				}
				
				m_all[0] = googlePlay;
				m_all[1] = itunes;
				m_all[2] = amazon;
				m_all[3] = samsung;
				m_all[4] = yandex;
				m_all[5] = nokia;
			}
		}
	}
}
