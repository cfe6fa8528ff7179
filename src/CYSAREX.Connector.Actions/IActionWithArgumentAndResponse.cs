/*
 * Action mapping an input to a result; input is contravariant and output covariant.
 */
namespace CYSAREX.Connector.Actions
{
    public interface IActionWithArgumentAndResponse<in TArgument, out TResponse>
    {
        TResponse Execute(TArgument arguments);
    }
}
