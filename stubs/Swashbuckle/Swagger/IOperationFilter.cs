/*
 * A stand-in for the Swagger library used by the web server: a hook that may change each operation
 * of a document before it is written.
 */
using System.Web.Http.Description;

namespace Swashbuckle.Swagger
{
    public interface IOperationFilter
    {
        void Apply(Operation operation, SchemaRegistry schemaRegistry, ApiDescription apiDescription);
    }
}
