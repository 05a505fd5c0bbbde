// Stand-in for the CommonLang library (outside code): registry of message types with a binary
// codec (BinaryFormatter over [Serializable] data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

namespace CommonLang.Protocol
{
    public class MessageFactoryGenerator
    {
        private readonly List<Type> types = new List<Type>();

        public void RegistType(Type type)
        {
            if (!types.Contains(type))
            {
                types.Add(type);
            }
        }

        /// <summary>One line per registered type: index, full name, assembly.</summary>
        public string ListAll(string prefix)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < types.Count; i++)
            {
                sb.AppendLine(string.Format("{0}{1} : {2} : {3}", prefix, i, types[i].FullName, types[i].Assembly.GetName().Name));
            }
            return sb.ToString();
        }

        public byte[] ToBinary(object msg)
        {
            if (!types.Contains(msg.GetType()))
            {
                throw new Exception("Message type not registered : " + msg.GetType());
            }
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, msg);
                return ms.ToArray();
            }
        }

        public object FromBinary(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream(data))
            {
                return new BinaryFormatter().Deserialize(ms);
            }
        }
    }
}
