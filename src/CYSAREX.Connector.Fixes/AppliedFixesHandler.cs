/*
 * Static entry point that creates every fix and calls Apply on each in turn, while each fix
 * decides for itself whether it already ran.
 */
using System;
using System.Collections.Generic;
using CYSAREX.Connector.Fixes.Base;
using CYSAREX.Logger.Core.Log4netWrapper;

namespace CYSAREX.Connector.Fixes
{
    public static class AppliedFixesHandler
    {
        private static readonly ILogger Logger = LoggerFactory.CreateLogger(typeof(AppliedFixesHandler));

        public static void ApplyFixes()
        {
            // Fixes run in this list's order, and a fix left out of this list never runs.
            var actionsList = new List<IMaintenanceAction>()
            {
                new ClearIconCache(),
            };

            actionsList.ForEach(x =>
            {
                try
                {
                    x.Apply();
                }
                catch (Exception e)
                {
                    Logger.Error(e.Message, e);
                }
            });
        }
    }
}
