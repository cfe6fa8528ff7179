/*
 * Contract with one parameterless check method that returns nothing.
 */
namespace CYSAREX.Azure.Redis.Utils
{
    public interface IConnectionLimitUtils
    {
        void check();
    }
}
