/*
 * Keeps one shared action that takes an argument. GetAction hands it out, and SetAction replaces
 * it for all callers of this closed generic type.
 */
using System;

namespace CYSAREX.Connector.Actions
{
    public class BaseActionWithArgumentManager<TAction, TArgument> where TAction : IActionWithArgument<TArgument>,new()
    {
        /// <summary>
        /// There is one static field per combination of type arguments, created the first time that
        /// type is used.
        /// </summary>
        protected static IActionWithArgument<TArgument> Action = new TAction();

        public static IActionWithArgument<TArgument> GetAction()
        {
            return Action;
        }

        public static void SetAction(IActionWithArgument<TArgument> newAction)
        {
            Action = newAction;
        }
    }
}
