/*
 * Lets derived client wrappers run an awaitable service with failure and success callbacks,
 * sharing authentication delegates and a connection flag as protected state.
 */
#region using
using System;
using System.Threading.Tasks;
#endregion

namespace CYSAREX.Connector.ClientContract
{
    public partial class BaseClientWrapper
    {
        protected Action ClearAuthFunc;
        protected Func<bool> IsAuthenticatedFunc;
        protected Action AuthorizeFunc;
        protected bool Connected;

        protected void Caller(Func<Task> service, Action<Exception> onFailAction, Action onSucessAction)
        {
            Caller<object>(
                service: async () => { 
                    await service.Invoke();
                    return Task.FromResult(new object());
                },
                onFailAction: onFailAction,
                onSucessAction: _ => { onSucessAction.Invoke(); });
        }
    }
}
