/*
 * Attaches query text to enum members and reads it back through reflection.
 */
using System;

namespace CYSAREX.Azure.Storage.TableStorage.QueryComposer
{
    public class QueryFieldNameAttribute : Attribute
    {
        public QueryFieldNameAttribute(string value)
        {
            Value = value;
        }

        public string Value { get; }

        /// <summary>
        /// Looks up the field named by value.ToString(). Only the first matching attribute counts,
        /// and a member without one yields null.
        /// </summary>
        public static string GetQueryFieldName(Enum value)
        {
            string valueStr = null;

            if (value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(QueryFieldNameAttribute), false) is QueryFieldNameAttribute[] attributes && attributes.Length > 0)
            {
                valueStr = attributes[0].Value;
            }

            return valueStr;
        }
    }
}
