/*
 * Keeps the list of applied fix entries, stored through the JSON provider in appliedfixes.data.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.Providers.AppliedFixes
{
    class AppliedFixesProvider : JsonProvider<AppliedFixesProvider, List<string>>
    {
        public AppliedFixesProvider()
        {
            FileName = "appliedfixes.data";
        }
    }
}
