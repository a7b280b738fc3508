using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace AlbeTix
{
	namespace Store
	{
		/// <summary>
		/// StoreInventorySerializer: turns the saved products and currencies into bytes and back.
		/// Byte layout: products, then currencies; each as an Int32 entry count, then per entry the id,
		/// an Int32 pair count and the key and value pairs, all strings length-prefixed (BinaryWriter).
		/// Set* overwrite by id; reading the bytes replaces both dictionaries.
		/// </summary>
		public class StoreInventorySerializer : MonoBehaviour
		{
			private Dictionary<string, Dictionary<string, string>> m_products = new Dictionary<string, Dictionary<string, string>>();

			private Dictionary<string, Dictionary<string, string>> m_currencies = new Dictionary<string, Dictionary<string, string>>();

			public Dictionary<string, Dictionary<string, string>> products
			{
				get
				{
					return m_products;
				}
			}

			public Dictionary<string, Dictionary<string, string>> currencies
			{
				get
				{
					return m_currencies;
				}
			}

			public void SetProduct(string id, Dictionary<string, string> keys)
			{
				m_products[id] = new Dictionary<string, string>(keys);
			}

			public void SetCurrency(string id, Dictionary<string, string> keys)
			{
				m_currencies[id] = new Dictionary<string, string>(keys);
			}

			public byte[] SerializeToByteArray()
			{
				MemoryStream memoryStream = new MemoryStream();
				BinaryWriter binaryWriter = new BinaryWriter(memoryStream);

				Write(binaryWriter, m_products);
				Write(binaryWriter, m_currencies);

				binaryWriter.Flush();
				binaryWriter.Close();

				return memoryStream.ToArray();
			}

			/// <summary>
			/// An empty or null buffer means an empty inventory.
			/// </summary>
			public void DeserializeFromByteArray(byte[] buffer)
			{
				m_products.Clear();
				m_currencies.Clear();

				if (buffer == null || buffer.Length == 0)
				{
					return;
				}

				BinaryReader binaryReader = new BinaryReader(new MemoryStream(buffer));

				Read(binaryReader, m_products);
				Read(binaryReader, m_currencies);

				binaryReader.Close();
			}

			private static void Write(BinaryWriter writer, Dictionary<string, Dictionary<string, string>> entries)
			{
				writer.Write(entries.Count);

				foreach (KeyValuePair<string, Dictionary<string, string>> entry in entries)
				{
					writer.Write(entry.Key);
					writer.Write(entry.Value.Count);

					foreach (KeyValuePair<string, string> pair in entry.Value)
					{
						writer.Write(pair.Key);
						writer.Write(pair.Value ?? string.Empty);
					}
				}
			}

			private static void Read(BinaryReader reader, Dictionary<string, Dictionary<string, string>> entries)
			{
				int entryCount = reader.ReadInt32();

				for (int i = 0; i < entryCount; ++i)
				{
					string id = reader.ReadString();
					int pairCount = reader.ReadInt32();
					Dictionary<string, string> keys = new Dictionary<string, string>();

					for (int j = 0; j < pairCount; ++j)
					{
						string key = reader.ReadString();
						keys[key] = reader.ReadString();
					}

					entries[id] = keys;
				}
			}
		}
	}
}
