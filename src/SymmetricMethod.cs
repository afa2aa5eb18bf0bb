/*
 * Encrypts strings to Base64 text and back with Rijndael. The key and IV come from a fixed input,
 * so any instance can decrypt what another encrypted.
 */
namespace ZalleVex
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// 对称加密（配置文件 Note）
    /// </summary>
    public class SymmetricMethod
    {
        private readonly SymmetricAlgorithm m_Algorithm = Rijndael.Create();

        public SymmetricMethod()
        {
            // SHA-256 yields 32 bytes, a 256-bit key; MD5 of that key yields the 16 bytes that the
            // 128-bit block size needs as IV.
            byte[] key = new SHA256Managed().ComputeHash(Encoding.UTF8.GetBytes("ZalleVex.Note"));
            m_Algorithm.Key = key;
            m_Algorithm.IV = new MD5CryptoServiceProvider().ComputeHash(key);
        }

        public string Encrypto(string source)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(source);
            using (ICryptoTransform encryptor = m_Algorithm.CreateEncryptor())
            {
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        public string Decrypto(string source)
        {
            // Trims surrounding whitespace before Base64 decoding; malformed Base64 throws
            // FormatException.
            byte[] bytes = Convert.FromBase64String(source.Trim());
            using (ICryptoTransform decryptor = m_Algorithm.CreateDecryptor())
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }
    }
}
