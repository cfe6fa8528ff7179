/*
 * A stand-in for the Swagger library used by the web server: the Swagger 2.0 document written at
 * swagger/docs/{apiVersion}, its info block and its operations with their parameters. Field names
 * are the document's own, so they serialize as they are; empty fields are left out.
 */
using System.Collections.Generic;

namespace Swashbuckle.Swagger
{
    public class SwaggerDocument
    {
        public string swagger = "2.0";

        public Info info;

        public IDictionary<string, IDictionary<string, Operation>> paths;
    }

    public class Info
    {
        public string version;

        public string title;

        public string termsOfService;

        public Contact contact;

        public License license;
    }

    public class Contact
    {
        public string name;

        public string email;
    }

    public class License
    {
        public string name;

        public string url;
    }

    public class Operation
    {
        public IList<Parameter> parameters;

        public IDictionary<string, Response> responses;
    }

    public class Parameter
    {
        public string name;

        public string @in;

        public bool required;

        public string type;

        public Schema schema;
    }

    public class Schema
    {
        public string type;
    }

    public class Response
    {
        public string description;
    }
}
