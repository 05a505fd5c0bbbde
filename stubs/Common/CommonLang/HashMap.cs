// Stand-in for the CommonLang library (outside code): HashMap and CUtils.
using System.Collections.Generic;
using System.Text;

namespace CommonLang
{
    /// <summary>A Dictionary whose indexer returns default(V) for a missing key.</summary>
    public class HashMap<K, V> : Dictionary<K, V>
    {
        public void Put(K key, V value)
        {
            base[key] = value;
        }

        public new V this[K key]
        {
            get
            {
                V value;
                TryGetValue(key, out value);
                return value;
            }
            set { base[key] = value; }
        }
    }

    public static class CUtils
    {
        public static readonly Encoding UTF8 = new UTF8Encoding(false);
    }
}
