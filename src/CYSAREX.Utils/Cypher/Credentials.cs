/*
 * Shared password and salt that every cipher wrapper passes to CipherUtility.
 */
namespace CYSAREX.Utils.Cypher
{
    public class Credentials
    {
        public static string Password = "password";
        public static string Salt = "salt";
    }
}
