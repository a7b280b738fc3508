namespace AlbeTix
{
	namespace Store
	{
		/// <summary>
		/// TransactionVirtual: buys a quantity of a product with an in-game currency. It completes at once:
		/// the callback runs before Excecute returns.
		/// </summary>
		public class TransactionVirtual
		{
			public delegate void ExcecuteDelegate(TransactionVirtual transaction, bool success);

			private float m_price;

			private int m_quantity;

			private Product m_product;

			private Currency m_currency;

			// Whether an ad may follow the purchase (false for paint); nothing shows one here.
			private bool m_showAds;

			public TransactionVirtual(float price, int quantity, Product product, Currency currency, bool showAds)
			{
				m_price = price;
				m_quantity = quantity;
				m_product = product;
				m_currency = currency;
				m_showAds = showAds;
			}

			public Product product
			{
				get
				{
					return m_product;
				}
			}

			/// <summary>
			/// Takes price * quantity from the currency and adds quantity to the product's stock when the
			/// currency has enough; otherwise changes nothing. Then reports the outcome to callback.
			/// </summary>
			public void Excecute(Store store, ExcecuteDelegate callback)
			{
				float total = m_price * m_quantity;
				bool success = (m_product != null) && (m_currency != null) && (m_currency.stock >= total);

				if (success)
				{
					m_currency.stock -= total;
					m_product.stock += m_quantity;
				}

				if (callback != null)
				{
					callback(this, success);
				}
			}
		}
	}
}
