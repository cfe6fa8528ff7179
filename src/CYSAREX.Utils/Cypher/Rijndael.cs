/*
 * Rijndael counterpart of the other cipher wrappers; with RijndaelManaged defaults CipherUtility
 * derives a 32-byte key and a 16-byte IV from Credentials.
 */
using System.Security.Cryptography;

namespace CYSAREX.Utils.Cypher
{
    public class Rijndael
    {
        public static string Encrypt(string plainText)
        {
            return CipherUtility.Encrypt<RijndaelManaged>(plainText, Credentials.Password, Credentials.Salt);
        }

        public static string Decrypt(string encryptedText)
        {
            return CipherUtility.Decrypt<RijndaelManaged>(encryptedText, Credentials.Password, Credentials.Salt);
        }
    }
}
