using System.Security.Cryptography;
using System.Text;

namespace RenmeNo.Core.Utils
{
    public static class Encryption
    {
        /// <summary>
        /// Lower-case hex MD5 of the UTF-8 bytes of the text.
        /// </summary>
        public static string Md5Sum(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            StringBuilder hex = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                hex.Append(b.ToString("x2"));
            }
            return hex.ToString();
        }
    }
}
