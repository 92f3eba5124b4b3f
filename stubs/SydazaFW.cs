// Stand-in for the SydazaFW framework (SydazaFW, SydazaFW.Encryption): a small working replacement written from
// the game's calls (encrypted save files); not the framework.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace SydazaFW.Encryption
{
    /// <summary>
    /// AES-256 (CBC, PKCS7) with the key taken as the SHA-256 of the key string. Encrypt gives
    /// Base64 of a fresh random IV followed by the cipher text.
    /// </summary>
    public sealed class AES
    {
        private readonly byte[] _key;

        public AES(string key)
        {
            _key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
        }

        public string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                aes.GenerateIV();
                var cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                var result = new byte[aes.IV.Length + cipher.Length];
                aes.IV.CopyTo(result, 0);
                cipher.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public string Decrypt(string text)
        {
            var data = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = _key;
                var ivLength = aes.BlockSize / 8;
                var plain = aes.DecryptCbc(data.AsSpan(ivLength), data.AsSpan(0, ivLength));
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}

namespace SydazaFW
{
    /// <summary>Text files at Application.persistentDataPath/domain/key.</summary>
    public static class FilePersistentManager
    {
        /// <summary>The file's text, or string.Empty when there is no file.</summary>
        public static string LoadStringDataWithDomain(string key, string domain)
        {
            var path = PathOf(key, domain);
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        public static void SaveStringToFileInDomain(string key, string text, string domain)
        {
            var path = PathOf(key, domain);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        public static void DeleteFileInDomain(string key, string domain)
        {
            var path = PathOf(key, domain);
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        private static string PathOf(string key, string domain) => Path.Combine(Application.persistentDataPath, domain, key);
    }
}
