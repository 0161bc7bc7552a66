// Stand-in for the community SerializableDictionary script: a Dictionary that XmlSerializer writes as
// <item><key>..</key><value>..</value></item> elements and reads back.
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
{
	public XmlSchema GetSchema()
	{
		return null;
	}

	public void ReadXml(XmlReader reader)
	{
		XmlSerializer keys = new XmlSerializer(typeof(TKey));
		XmlSerializer values = new XmlSerializer(typeof(TValue));
		bool empty = reader.IsEmptyElement;
		reader.ReadStartElement();
		if (empty)
			return;
		while (reader.MoveToContent() == XmlNodeType.Element)
		{
			reader.ReadStartElement("item");
			reader.ReadStartElement("key");
			TKey key = (TKey)keys.Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadStartElement("value");
			// A repeated key overwrites here; the community script calls Add, which throws.
			this[key] = (TValue)values.Deserialize(reader);
			reader.ReadEndElement();
			reader.ReadEndElement();
		}
		reader.ReadEndElement();
	}

	public void WriteXml(XmlWriter writer)
	{
		XmlSerializer keys = new XmlSerializer(typeof(TKey));
		XmlSerializer values = new XmlSerializer(typeof(TValue));
		XmlSerializerNamespaces none = new XmlSerializerNamespaces();
		none.Add("", "");
		foreach (KeyValuePair<TKey, TValue> pair in this)
		{
			writer.WriteStartElement("item");
			writer.WriteStartElement("key");
			keys.Serialize(writer, pair.Key, none);
			writer.WriteEndElement();
			writer.WriteStartElement("value");
			values.Serialize(writer, pair.Value, none);
			writer.WriteEndElement();
			writer.WriteEndElement();
		}
	}
}
