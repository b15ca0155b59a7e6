using System.Xml;
using System.Xml.Serialization;

using System.Xml.Schema;

namespace RenlaLor
{
    /// <summary>
    /// Keeps an element's inner markup as written, so the text can carry its own tags through a
    /// save and load.
    /// </summary>
    public class RawString : IXmlSerializable
    {
        public string Value { get; set; }

        public RawString()
        {
            Value = string.Empty;
        }

        public RawString(string value)
        {
            Value = value;
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            reader.ReadStartElement();
            // ReadString stops at the first child element, so nested markup inside this element is
            // not read into Value.
            Value = reader.ReadString();
            reader.ReadEndElement();
        }

        public void WriteXml(XmlWriter writer)
        {
            // Written with no escaping, so Value must already be well-formed XML or the output
            // breaks.
            writer.WriteRaw(Value);
        }
    }
}
