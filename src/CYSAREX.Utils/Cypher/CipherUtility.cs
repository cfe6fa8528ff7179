/*
 * Turns strings into Base64 ciphertext and back with any symmetric algorithm that has a
 * parameterless constructor. Both methods derive key and IV the same way from password and salt
 * with PBKDF2, so Decrypt needs the same password, salt and algorithm type that Encrypt used.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CYSAREX.Utils.Cypher
{
    internal class CipherUtility
    {
        public static string Encrypt<T>(string value, string password, string salt) where T : SymmetricAlgorithm, new()
        {
            var saltBytes = Encoding.Unicode.GetBytes(salt);
            using var deriveBytes = new Rfc2898DeriveBytes(password, saltBytes);
            using var symmetricKey = new T();
            // Key length comes from the algorithm's default KeySize in bits shifted right by 3 to
            // get bytes, so 256 bits gives 32 bytes; the IV takes the next bytes of the same
            // derived stream, 128-bit blocks giving 16.
            var keyBytes = deriveBytes.GetBytes(symmetricKey.KeySize >> 3);
            var initVectorBytes = deriveBytes.GetBytes(symmetricKey.BlockSize >> 3);
            using var encryptor = symmetricKey.CreateEncryptor(keyBytes, initVectorBytes);

            // The writer and crypto stream are disposed before ToArray, so the final padded block
            // is already in the memory stream when it is read.
            using (var memoryStream = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    using (var streamWriter = new StreamWriter(cryptoStream, Encoding.Unicode))
                    {
                        // Plain text is encoded as UTF-16 before encryption, matching the reader
                        // in Decrypt.
                        streamWriter.Write(value);
                    }
                }
                return Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        public static string Decrypt<T>(string text, string password, string salt) where T : SymmetricAlgorithm, new()
        {
            var saltBytes = Encoding.Unicode.GetBytes(salt);
            using var deriveBytes = new Rfc2898DeriveBytes(password, saltBytes);
            using var symmetricKey = new T();
            var keyBytes = deriveBytes.GetBytes(symmetricKey.KeySize >> 3);
            var initVectorBytes = deriveBytes.GetBytes(symmetricKey.BlockSize >> 3);
            using var decryptor = symmetricKey.CreateDecryptor(keyBytes, initVectorBytes);

            // Text that is not valid Base64 makes Convert.FromBase64String throw FormatException.
            using (var memoryStream = new MemoryStream(Convert.FromBase64String(text)))
            {
                using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                {
                    using (var streamReader = new StreamReader(cryptoStream, Encoding.Unicode))
                    {
                        return streamReader.ReadToEnd();
                    }
                }
            }
        }
    }
}
