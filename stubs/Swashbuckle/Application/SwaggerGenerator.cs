/*
 * A stand-in for the Swagger library used by the web server: builds a version's Swagger 2.0
 * document at request time from Web API's ApiExplorer (so attribute routes are mapped by then),
 * keeping the API descriptions the version predicate accepts. Each operation gets its parameters
 * (path, query or body; a model read from the URI becomes one query parameter per property, named
 * parameter.property) and then passes through the operation filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using System.Web.Http.Description;
using Swashbuckle.Swagger;

namespace Swashbuckle.Application
{
    internal class SwaggerGenerator
    {
        private readonly HttpConfiguration _httpConfig;
        private readonly SwaggerDocsConfig _config;

        internal SwaggerGenerator(HttpConfiguration httpConfig, SwaggerDocsConfig config)
        {
            _httpConfig = httpConfig;
            _config = config;
        }

        internal IEnumerable<string> ApiVersions => _config.VersionInfoBuilder.Versions.Keys;

        /// <summary>
        /// Null for a version that was not configured.
        /// </summary>
        internal SwaggerDocument GetSwagger(string apiVersion)
        {
            Info info;
            if (!_config.VersionInfoBuilder.Versions.TryGetValue(apiVersion, out info))
                return null;

            var paths = new Dictionary<string, IDictionary<string, Operation>>();
            var schemaRegistry = new SchemaRegistry();

            foreach (var apiDescription in _httpConfig.Services.GetApiExplorer().ApiDescriptions
                         .Where(x => _config.VersionSupportResolver(x, apiVersion)))
            {
                // ApiExplorer appends the query parameters to the relative path after '?'.
                var path = "/" + apiDescription.RelativePath.Split('?')[0];

                var operation = new Operation
                {
                    parameters = apiDescription.ParameterDescriptions.SelectMany(x => CreateParameters(x, path)).ToList(),
                    responses = new Dictionary<string, Response> { { "200", new Response { description = "OK" } } }
                };

                foreach (var filter in _config.OperationFilters)
                    filter.Apply(operation, schemaRegistry, apiDescription);

                if (!paths.ContainsKey(path))
                    paths[path] = new Dictionary<string, Operation>();

                paths[path][apiDescription.HttpMethod.Method.ToLowerInvariant()] = operation;
            }

            return new SwaggerDocument { info = info, paths = paths };
        }

        private static IEnumerable<Parameter> CreateParameters(ApiParameterDescription description, string path)
        {
            var type = description.ParameterDescriptor?.ParameterType ?? typeof(string);
            var required = !(description.ParameterDescriptor?.IsOptional ?? false);

            switch (description.Source)
            {
                case ApiParameterSource.FromBody:
                    return new[] { new Parameter { name = description.Name, @in = "body", required = required, schema = new Schema { type = TypeName(type) } } };

                case ApiParameterSource.FromUri:
                    if (TypeName(type) == "object")
                        return type.GetProperties().Where(x => x.CanWrite).Select(x => new Parameter
                        {
                            name = description.Name + "." + x.Name,
                            @in = "query",
                            type = TypeName(x.PropertyType)
                        });

                    var inPath = path.IndexOf("{" + description.Name + "}", StringComparison.OrdinalIgnoreCase) >= 0;

                    return new[] { new Parameter { name = description.Name, @in = inPath ? "path" : "query", required = inPath || required, type = TypeName(type) } };

                default:
                    // Neither URI nor body (e.g. a CancellationToken): not a request parameter.
                    return Enumerable.Empty<Parameter>();
            }
        }

        private static string TypeName(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;

            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean:
                    return "boolean";
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                    return "integer";
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return "number";
                case TypeCode.Char:
                case TypeCode.String:
                case TypeCode.DateTime:
                    return "string";
                default:
                    return type == typeof(Guid) || type == typeof(TimeSpan) || type == typeof(DateTimeOffset) ? "string" : "object";
            }
        }
    }
}
