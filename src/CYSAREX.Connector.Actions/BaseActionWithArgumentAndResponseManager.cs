/*
 * Holds one shared instance of an action that takes an argument and returns a response. A derived
 * factory class reaches the same static field, and SetAction swaps the instance for every later
 * caller.
 */
using System;

namespace CYSAREX.Connector.Actions
{
    public class BaseActionWithArgumentAndResponseManager<TAction, TArgument, TResponse> where TAction : IActionWithArgumentAndResponse<TArgument, TResponse>,new()
    {
        /// <summary>
        /// Created once per closed generic type, when that type is first used, so all derived
        /// factories with the same type arguments share this instance.
        /// </summary>
        protected static IActionWithArgumentAndResponse<TArgument, TResponse> Action = new TAction();

        public static IActionWithArgumentAndResponse<TArgument, TResponse> GetAction()
        {
            return Action;
        }

        public static void SetAction(IActionWithArgumentAndResponse<TArgument, TResponse> newAction)
        {
            Action = newAction;
        }
    }
}
