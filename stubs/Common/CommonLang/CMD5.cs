// Stand-in for the CommonLang library (outside code): MD5 as lowercase hex.
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CommonLang.IO
{
    public static class CMD5
    {
        public static string CalculateMD5(FileInfo file)
        {
            using (FileStream fs = file.OpenRead())
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(fs));
            }
        }

        public static string CalculateMD5(string text, Encoding encoding)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(encoding.GetBytes(text)));
            }
        }

        private static string ToHex(byte[] hash)
        {
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
