/*
 * A stand-in for the Swagger library used by the web server: the schema registry handed to the
 * operation filters; the web server's filter does not use it, so it holds nothing.
 */
namespace Swashbuckle.Swagger
{
    public class SchemaRegistry
    {
    }
}
