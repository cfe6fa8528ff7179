/*
 * Keeps one shared action that returns a response. SetAction replaces the instance that every
 * later GetAction caller receives.
 */
using System;

namespace CYSAREX.Connector.Actions
{
    public class BaseActionWithResponseManager<TAction, TResponse> where TAction : IActionWithResponse<TResponse>,new()
    {
        protected static IActionWithResponse<TResponse> Action = new TAction();

        public static IActionWithResponse<TResponse> GetAction()
        {
            return Action;
        }

        public static void SetAction(IActionWithResponse<TResponse> newAction)
        {
            Action = newAction;
        }
    }
}
