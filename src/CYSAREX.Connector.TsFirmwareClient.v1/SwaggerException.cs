/*
 * The error the firmware client throws when the reader answers with a non-success status; it
 * carries that status code.
 */
using System;

namespace CYSAREX.Connector.TsFirmwareClient.v1
{
    public class SwaggerException : Exception
    {
        public string StatusCode { get; }

        public SwaggerException(string message, string statusCode)
            : base(message)
        {
            StatusCode = statusCode;
        }
    }
}
