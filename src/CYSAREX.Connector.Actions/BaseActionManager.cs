/*
 * Keeps one shared argument-less action instance per action type, which callers read with
 * GetAction and replace with SetAction.
 */
using System;

namespace CYSAREX.Connector.Actions
{
    public class BaseActionManager<T> where T : IAction,new()
    {
        protected static IAction Action = new T();

        public static IAction GetAction()
        {
            return Action;
        }

        public static void SetAction(IAction newAction)
        {
            Action = newAction;
        }
    }
}
