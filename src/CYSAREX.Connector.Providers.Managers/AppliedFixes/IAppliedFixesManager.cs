/*
 * Contract for a list of string markers: add one, test membership, or read or replace the whole
 * list.
 */
using System.Collections.Generic;

namespace CYSAREX.Connector.Providers.Managers.AppliedFixes
{
    public interface IAppliedFixesManager
    {
        void Add(string value);
        bool CheckIfExist(string value);
        List<string> Get();
        void Set(List<string> value);
    }
}
