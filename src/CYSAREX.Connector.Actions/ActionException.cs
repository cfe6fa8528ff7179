/*
 * Carries a message that callers can show to the user or compare against.
 */
namespace CYSAREX.Connector.Actions
{
    public class ActionException : System.Exception
    {
        public ActionException(string message) : base(message)
        {
        }
    }
}
