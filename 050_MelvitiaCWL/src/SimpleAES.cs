using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Melvitia.CWL
{
    /// <summary>
    /// AES (CBC, PKCS7) of a text with a given key and initialization vector; the cipher text is Base64
    /// </summary>
    public class SimpleAES
    {
        private readonly byte[] key;
        private readonly byte[] vector;

        public SimpleAES(byte[] key, byte[] vector)
        {
            this.key = key;
            this.vector = vector;
        }

        public string Encrypt(string text)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(key, vector))
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    cs.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}
