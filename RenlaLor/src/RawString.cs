using System.Linq;
using System.Xml;
using System.Xml.Linq;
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
            // Reads the whole element, empty or not: child elements are kept as their markup, text
            // and CDATA as their text.
            XElement element = (XElement)XNode.ReadFrom(reader);
            Value = string.Concat(element.Nodes().Select(node =>
                node is XText text ? text.Value : node.ToString(SaveOptions.DisableFormatting)));
        }

        public void WriteXml(XmlWriter writer)
        {
            // Written escaped, so any Value reads back as the same text.
            writer.WriteString(Value);
        }
    }
}
