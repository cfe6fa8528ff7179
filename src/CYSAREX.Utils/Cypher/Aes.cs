/*
 * Encrypts and decrypts strings with AES through CipherUtility using the Credentials password and
 * salt; AesManaged defaults give a 32-byte key and a 16-byte IV.
 */
using System.Security.Cryptography;

namespace CYSAREX.Utils.Cypher
{
    public class Aes
    {
        public static string Encrypt(string plainText)
        {
            return CipherUtility.Encrypt<AesManaged>(plainText, Credentials.Password, Credentials.Salt);
        }

        public static string Decrypt(string encryptedText)
        {
            return CipherUtility.Decrypt<AesManaged>(encryptedText, Credentials.Password, Credentials.Salt);
        }
    }
}
