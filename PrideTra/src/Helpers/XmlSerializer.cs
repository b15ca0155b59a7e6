using System.IO;
using System.Text;
using System.Xml;

namespace PrideTra.Helpers
{
    public static class XmlSerializer
    {
		/// <summary>
		/// Writes item to filename as indented UTF-8 and overwrites any existing file.
		/// </summary>
		public static void SerializeToFile<T>(string filename, T item)
		{
			using (XmlTextWriter writer = new XmlTextWriter(filename, Encoding.UTF8))
			{
				writer.Formatting = Formatting.Indented;
				var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
				xmlSerializer.Serialize(writer, item);
			}
		}

        public static T DeserializeFromFile<T>(string filename)
        {
            // Create an instance of the XmlSerializer class;
            // specify the type of object to deserialize.
            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
            // The file is decoded as UTF-8 whatever its declared encoding.
            using (StreamReader stream = new StreamReader(filename, System.Text.Encoding.UTF8))
            {
                // Call the Deserialize method and cast to the object type.
                return (T)xmlSerializer.Deserialize(CreateSafeReader(stream));
            }
        }

        public static T DeserializeFromText<T>(string text)
        {
            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
            using (StringReader stream = new StringReader(text))
            {
                // Call the Deserialize method and cast to the object type.
                return (T)xmlSerializer.Deserialize(CreateSafeReader(stream));
            }
        }

        /// <summary>
        /// The string is converted to UTF-8 bytes and read back before parsing. Parsing uses the
        /// same reader settings as the other loaders.
        /// </summary>
        public static T DeserializeXml<T>(this string xml)
        {
            T xmld;
            using (StreamReader stream = new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(xml)), Encoding.UTF8))
            {
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                // Malformed XML or a type mismatch throws InvalidOperationException and returns
                // nothing.
                xmld = (T)xmlSerializer.Deserialize(CreateSafeReader(stream));
            }
            return xmld;
        }

        /// <summary>
        /// Any DOCTYPE makes the reader throw XmlException. A null resolver means no external
        /// entities or schemas are fetched.
        /// </summary>
        private static XmlReader CreateSafeReader(TextReader reader)
        {
            var settings = new XmlReaderSettings
            {
                DtdProcessing = DtdProcessing.Prohibit,
                XmlResolver = null
            };
            return XmlReader.Create(reader, settings);
        }
    }

}
