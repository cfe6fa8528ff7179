/*
 * Encrypts and decrypts strings with DES through CipherUtility using the Credentials password and
 * salt; DES defaults give an 8-byte key and an 8-byte IV.
 */
using System.Security.Cryptography;

namespace CYSAREX.Utils.Cypher
{
#pragma warning disable CA5351 // Do Not Use Broken Cryptographic Algorithms
    public class Des
    {
        public static string Encrypt(string plainText)
        {
            return CipherUtility.Encrypt<DESCryptoServiceProvider>(plainText, Credentials.Password, Credentials.Salt);
        }

        public static string Decrypt(string encryptedText)
        {
            return CipherUtility.Decrypt<DESCryptoServiceProvider>(encryptedText, Credentials.Password, Credentials.Salt);
        }
    }
}
