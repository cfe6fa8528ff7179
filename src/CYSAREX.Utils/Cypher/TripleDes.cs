/*
 * Encrypts and decrypts strings with Triple DES through CipherUtility using Credentials; its
 * defaults give a 24-byte key and an 8-byte IV.
 */
using System.Security.Cryptography;

namespace CYSAREX.Utils.Cypher
{
    public class TripleDes
    {
        public static string Encrypt(string plainText)
        {
            return CipherUtility.Encrypt<TripleDESCryptoServiceProvider>(plainText, Credentials.Password, Credentials.Salt);
        }

        public static string Decrypt(string encryptedText)
        {
            return CipherUtility.Decrypt<TripleDESCryptoServiceProvider>(encryptedText, Credentials.Password, Credentials.Salt);
        }
    }
}
