using System.IO;
using System.Xml.Serialization;

namespace WellaVo.Administration
{
    /// <summary>
    /// Writes an object as XML text that XmlSerializer reads back.
    /// </summary>
    public static class XmlHelper
    {
        public static string SerializeXmlString<T>(T value)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var writer = new StringWriter())
            {
                serializer.Serialize(writer, value);
                return writer.ToString();
            }
        }
    }
}
