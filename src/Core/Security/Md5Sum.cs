using System;
using System.Security.Cryptography;
using System.Text;

namespace Core.Security
{
    /// <summary>
    /// MD5 of a string's UTF-8 bytes, as lowercase hex.
    /// </summary>
    public static class Md5Sum
    {
        public static string Get(string text)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }
    }
}
