using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace AlbeTix
{
	namespace Store
	{
		/// <summary>
		/// Product: an item of the store. Its stock is how many the player owns, so a product is bought
		/// when its stock is above 0.
		/// </summary>
		[System.Serializable]
		public class Product
		{
			[SerializeField]
			private string m_id;

			[SerializeField]
			private IAPIdProvider m_iapIdProvider;

			[SerializeField]
			private string m_name;

			[SerializeField]
			private string m_description;

			[SerializeField]
			private float m_stock;

			public Product()
			{
			}

			public Product(string id, IAPIdProvider iapIdProvider, string name, string description, float stock)
			{
				this.id = id;
				this.iapIdProvider = iapIdProvider;
				this.name = name;
				this.description = description;
				this.stock = stock;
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

			public IAPIdProvider iapIdProvider
			{
				get
				{
					return m_iapIdProvider;
				}

				set
				{
					m_iapIdProvider = value;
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

			public string description
			{
				get
				{
					return m_description;
				}

				set
				{
					m_description = value;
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

			/// <summary>
			/// A product is sold for real money when it has an id in at least one billing store.
			/// </summary>
			public bool IsIAP()
			{
				return (iapIdProvider != null) && iapIdProvider.AnyValidId();
			}

			public bool IsBought()
			{
				return stock > 0;
			}

			public virtual Dictionary<string, string> Serialize()
			{
				Dictionary<string, string> keys = new Dictionary<string, string>()
				{
					{"Stock", stock.ToString(CultureInfo.InvariantCulture)}
				};

				return keys;
			}

			public virtual bool Deserialize(Dictionary<string, string> keys)
			{
				if (keys == null)
				{
					return false;
				}

				if (keys.ContainsKey("Stock"))
				{
					stock = float.Parse(keys["Stock"], CultureInfo.InvariantCulture);
				}

				return true;
			}
		}
	}
}
