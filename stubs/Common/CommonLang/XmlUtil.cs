// Stand-in for the CommonLang library (outside code): XML helpers. One XML form (XmlSerializer of
// the runtime type) serves config files and template files.
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace CommonLang.Xml
{
    public static class XmlUtil
    {
        public static void SaveToXML(Stream output, object obj, bool indent)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = indent;
            settings.Encoding = CUtils.UTF8;
            using (XmlWriter writer = XmlWriter.Create(output, settings))
            {
                new XmlSerializer(obj.GetType()).Serialize(writer, obj);
            }
        }

        public static object LoadFromXML(Stream input, Type type)
        {
            return new XmlSerializer(type).Deserialize(input);
        }

        public static string ToXmlString(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                SaveToXML(ms, obj, true);
                return CUtils.UTF8.GetString(ms.ToArray());
            }
        }

        public static string ToString(XmlDocument doc)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
            {
                doc.Save(writer);
            }
            return sb.ToString();
        }

        public static XmlDocument FromString(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }
    }
}
