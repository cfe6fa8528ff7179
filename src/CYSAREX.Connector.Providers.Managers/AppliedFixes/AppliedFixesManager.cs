/*
 * Keeps the names of applied fixes as a JSON-stored list of strings. Each call reads the list from
 * JsonProvider, and each change writes the whole list back.
 */
using System.Collections.Generic;
using CYSAREX.Connector.Providers.AppliedFixes;

namespace CYSAREX.Connector.Providers.Managers.AppliedFixes
{
    public class AppliedFixesManager : IAppliedFixesManager
    {
        public void Add(string value)
        {
            // Appends without a duplicate check, so callers use CheckIfExist first to keep each
            // name once.
            var values = Get();
            values.Add(value);
            JsonProvider<AppliedFixesProvider, List<string>>.SetValue(values);
        }

        public bool CheckIfExist(string value)
        {
            return Get().Contains(value);
        }

        public List<string> Get()
        {
            return JsonProvider<AppliedFixesProvider, List<string>>.GetValue();
        }

        public void Set(List<string> value)
        {
            JsonProvider<AppliedFixesProvider, List<string>>.SetValue(value);
        }
    }
}
