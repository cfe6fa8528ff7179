/*
 * Contract for an action that runs with no input and returns nothing.
 */
namespace CYSAREX.Connector.Actions
{
    public interface IAction
    {
        void Execute();
    }
}
