/*
 * In-memory stand-in for the Service Bus client library, used off Windows in place of the
 * WindowsAzure.ServiceBus package. A SqlFilter here understands one form, property = 'value',
 * matched against a message property's text; any other expression is refused. TrueFilter matches
 * every message.
 */
using System;
using System.Text.RegularExpressions;

namespace Microsoft.ServiceBus.Messaging
{
    public class SqlFilter
    {
        private readonly string _property;
        private readonly string _value;

        internal SqlFilter()
        {
        }

        public SqlFilter(string sqlExpression)
        {
            var match = Regex.Match(sqlExpression, @"^\s*(\w+)\s*=\s*'([^']*)'\s*$");
            if (!match.Success)
                throw new NotSupportedException($"Only filters of the form property = 'value' are supported: {sqlExpression}");
            _property = match.Groups[1].Value;
            _value = match.Groups[2].Value;
        }

        internal virtual bool Match(BrokeredMessage message)
        {
            return message.Properties.TryGetValue(_property, out var value) && value?.ToString() == _value;
        }
    }

    public class TrueFilter : SqlFilter
    {
        internal override bool Match(BrokeredMessage message)
        {
            return true;
        }
    }
}
