/*
 * Action producing a result with no input; covariance allows use as a base-result action.
 */
namespace CYSAREX.Connector.Actions
{
    public interface IActionWithResponse<out TResponse>
    {
        TResponse Execute();
    }
}
