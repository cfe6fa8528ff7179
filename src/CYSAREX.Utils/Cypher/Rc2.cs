/*
 * Encrypts and decrypts strings with RC2 through CipherUtility using the Credentials password and
 * salt; RC2 defaults give a 16-byte key and an 8-byte IV.
 */
using System.Security.Cryptography;

namespace CYSAREX.Utils.Cypher
{
    public class Rc2
    {
        public static string Encrypt(string plainText)
        {
            return CipherUtility.Encrypt<RC2CryptoServiceProvider>(plainText, Credentials.Password, Credentials.Salt);
        }

        public static string Decrypt(string encryptedText)
        {
            return CipherUtility.Decrypt<RC2CryptoServiceProvider>(encryptedText, Credentials.Password, Credentials.Salt);
        }
    }
}
