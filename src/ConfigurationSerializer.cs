/*
 * Holds a string-to-string key map and converts it to and from bytes. The format is a 32-bit entry
 * count followed by each key and value as length-prefixed strings. Loading clears the map first
 * and passes each entry through the overridable SetConfigurationKey, so subclasses see every
 * loaded key.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class ConfigurationSerializer {
	Dictionary<string,string> m_configurationkeys =
		new Dictionary<string,string>();

	public ConfigurationSerializer() {
	}

	public Dictionary<string,string> configurationkeys {
		get {
			return m_configurationkeys;
		}

		set {
			m_configurationkeys = value;
		}
	}

	public byte[] SerializeToByteArray() {
		MemoryStream memoryStream = new MemoryStream();
		BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
		binaryWriter.Write(configurationkeys.Count);

		foreach (KeyValuePair<string,string> entry in configurationkeys) {
			binaryWriter.Write(entry.Key);
			binaryWriter.Write(entry.Value);
		}

		binaryWriter.Flush();
		binaryWriter.Close();
		// Flush runs before Close so all data reaches the stream, and MemoryStream.ToArray still
		// works after the writer has closed it.
		return memoryStream.ToArray();
	}
		
	public void DeserializeFromByteArray(byte[] buffer) {
		DeserializeFromByteArray(buffer, 0, buffer.Length);
	}

	public void DeserializeFromByteArray(byte[] buffer, int index, int count) {
		configurationkeys.Clear();
		MemoryStream memoryStream =
			new MemoryStream(buffer, index, count);
		BinaryReader binaryReader = new BinaryReader(memoryStream);
		// If the buffer ends early, BinaryReader throws, and the map keeps only the entries read
		// before that point.
		int entryCount = binaryReader.ReadInt32();
		for (int i=0; i < entryCount; ++i) {
			var id = binaryReader.ReadString();
			var data = binaryReader.ReadString();
			SetConfigurationKey(id, data);
		}
		binaryReader.Close();
	}

	public virtual void SetConfigurationKey(string id, string data) {
		// Indexer assignment makes a repeated id overwrite the earlier value instead of throwing.
		m_configurationkeys[id] = data;
	}
}
