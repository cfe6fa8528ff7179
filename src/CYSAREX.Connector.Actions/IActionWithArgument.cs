/*
 * Action taking one input; contravariance lets a base-type action accept derived arguments.
 */
namespace CYSAREX.Connector.Actions
{
    public interface IActionWithArgument<in TArgument>
    {
        void Execute(TArgument arguments);
    }
}
