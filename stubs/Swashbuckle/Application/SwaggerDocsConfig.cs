/*
 * A stand-in for the Swagger library used by the web server: the docs settings, namely which API
 * descriptions belong to which version, each version's info, and the operation filters.
 */
using System;
using System.Collections.Generic;
using System.Web.Http.Description;
using Swashbuckle.Swagger;

namespace Swashbuckle.Application
{
    public class SwaggerDocsConfig
    {
        internal Func<ApiDescription, string, bool> VersionSupportResolver { get; private set; }

        internal VersionInfoBuilder VersionInfoBuilder { get; } = new VersionInfoBuilder();

        internal IList<IOperationFilter> OperationFilters { get; } = new List<IOperationFilter>();

        public void MultipleApiVersions(Func<ApiDescription, string, bool> versionSupportResolver, Action<VersionInfoBuilder> configure)
        {
            VersionSupportResolver = versionSupportResolver;
            configure(VersionInfoBuilder);
        }

        public void OperationFilter<T>() where T : IOperationFilter, new()
        {
            OperationFilters.Add(new T());
        }
    }
}
