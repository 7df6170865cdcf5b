/*
 * Round-trips a dictionary through XML. WriteXml emits one item element per pair, wrapping a key
 * element and a value element, and ReadXml walks the same shape back. Each key and value goes
 * through an XmlSerializer for its own type, and both methods share the three tag constants so the
 * two formats stay in step.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace KReaBusinessLibraryV6.Serialization
{
    /// <summary>
    /// Dictionary that the XML serializer can write and read back: each pair is an
    /// &lt;item&gt; holding a &lt;key&gt; and a &lt;value&gt;.
    /// </summary>
    [XmlRoot("dictionary")]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IXmlSerializable
    {
        /// <summary>
        /// Renaming any of these changes the file format, and files written earlier would no longer
        /// be read, since ReadStartElement checks each name.
        /// </summary>
        private const string ItemTag = "item";
        private const string KeyTag = "key";
        private const string ValueTag = "value";

        /// <summary>
        /// No schema is given (see <see cref="IXmlSerializable"/>).
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Reads the pairs written by <see cref="WriteXml"/>, adding them to the dictionary.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));

            // The flag must be taken before Read() moves past the start tag. An empty dictionary
            // element has no end tag, so the ReadEndElement after the loop would fail on it.
            var isEmpty = reader.IsEmptyElement;
            reader.Read();
            if (isEmpty) return;

            reader.MoveToContent();
            while (reader.NodeType != XmlNodeType.EndElement)
            {
                // Nodes between items that are not elements are stepped over rather than taken for
                // an item.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    reader.Read();
                    reader.MoveToContent();
                    continue;
                }
                reader.ReadStartElement(ItemTag);

                reader.ReadStartElement(KeyTag);
                var key = (TKey)keySerializer.Deserialize(reader);
                reader.ReadEndElement();

                reader.ReadStartElement(ValueTag);
                var value = (TValue)valueSerializer.Deserialize(reader);
                reader.ReadEndElement();

                // Unlike Add, the indexer lets a key repeated in the file overwrite the earlier
                // value. Entries already in the dictionary are kept or replaced, never cleared.
                this[key] = value;
                reader.ReadEndElement();
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        /// <summary>
        /// Writes each pair as &lt;item&gt;&lt;key&gt;…&lt;/key&gt;&lt;value&gt;…&lt;/value&gt;&lt;/item&gt;.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            var keySerializer = new XmlSerializer(typeof(TKey));
            var valueSerializer = new XmlSerializer(typeof(TValue));
            // Mapping the empty prefix to the empty namespace stops each nested Serialize call
            // from writing xsi and xsd namespace declarations on every key and value.
            var noNamespaces = new XmlSerializerNamespaces();
            noNamespaces.Add(string.Empty, string.Empty);

            foreach (var pair in this)
            {
                writer.WriteStartElement(ItemTag);

                writer.WriteStartElement(KeyTag);
                keySerializer.Serialize(writer, pair.Key, noNamespaces);
                writer.WriteEndElement();

                writer.WriteStartElement(ValueTag);
                valueSerializer.Serialize(writer, pair.Value, noNamespaces);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }
        }
    }
}
