/*
 * Builds table filter strings from enum-named columns, comparators and typed values, and joins
 * filters with logical operators. Each filter is a new TTableQuery whose QueryValue holds the
 * text. Comparator and operator text come from QueryFieldName attributes, and values are rendered
 * by GetMaskForObject.
 */
using System;
using Microsoft.WindowsAzure.Storage.Table.Queryable;

namespace CYSAREX.Azure.Storage.TableStorage.QueryComposer
{
    public class QueryComposer<TTableQuery, TTablePropertiesQuery> where TTableQuery : ITableQuery, new()
    {
        private const string CombineMask = "{0} {1} {2}";

        /// <summary>
        /// An empty side is ignored, so folding conditions into an empty starting query works. When
        /// both sides hold text, the result is A, then the operator text, then B, separated by
        /// single spaces with no parentheses added.
        /// </summary>
        public static TTableQuery CombineFilters(TTableQuery queryA, QueryOperators oper, TTableQuery queryB)
        {
            if (string.IsNullOrEmpty(queryA.QueryValue))
                return queryB;

            if (string.IsNullOrEmpty(queryB.QueryValue))
                return queryA;

            return new TTableQuery { QueryValue = string.Format(CombineMask, queryA.QueryValue, oper.Value(), queryB.QueryValue) };
        }

        public static TTableQuery GenerateFilterCondition(TTablePropertiesQuery columnName, QueryComparator compare, object value)
        {
            // TTablePropertiesQuery must be an enum. The value is re-parsed by name, and its
            // member's QueryFieldName attribute supplies the column name.
            return GenerateFilterCondition(QueryFieldNameAttribute.GetQueryFieldName((Enum)Enum.Parse(typeof(TTablePropertiesQuery), columnName.ToString())), compare, value);
        }

        private static TTableQuery GenerateFilterCondition(string columnName, QueryComparator compare, object value)
        {
            // A prefix match becomes a range: the quoted value is the lower bound, and the value
            // with IncrementLastChar applied, quoted in turn, is the third format argument.
            if (compare == QueryComparator.StartWith)
            {
                string filterBody = GetMaskForObject(value);
                return new TTableQuery { QueryValue = string.Format(compare.Value(), columnName, filterBody, GetMaskForObject(IncrementLastChar(value.ToString()))) };
            }

            return new TTableQuery { QueryValue = string.Format(compare.Value(), columnName, GetMaskForObject(value)) };
        }

        /// <summary>
        /// value must be non-null. Strings are quoted with inner quotes doubled, so it's becomes
        /// 'it''s', and Guids are quoted after guid. Longs take the L suffix, bools print as true or
        /// false, and dates are written in UTC. Any other type yields null.
        /// </summary>
        private static string GetMaskForObject(object value)
        {
            Type type = value.GetType();

            if ((type == typeof(String)) || (type == typeof(string)))
                return string.Format("'{0}'", value.ToString().Replace("'", "''"));

            if (type == typeof(Guid))
                return string.Format("guid'{0}'", value);

            if ((type == typeof(Int16)) || (type == typeof(short)))
                return string.Format("{0}", Convert.ToInt16(value));

            if ((type == typeof(Int32)) || (type == typeof(int)))
                return string.Format("{0}", Convert.ToInt32(value));

            if ((type == typeof(Int64)) || (type == typeof(long)))
                return string.Format("{0}L", Convert.ToInt64(value));

            if ((type == typeof(Boolean)) || (type == typeof(bool)))
                return Convert.ToBoolean(value) ? "true" : "false";

            if ((type == typeof(DateTime)))
                return string.Format("datetime'{0}'", Convert.ToDateTime(value).ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"));

            return null;
        }

        /// <summary>
        /// Strips the last character, then appends that character plus one. For example, abc gives
        /// abd.
        /// </summary>
        private static string IncrementLastChar(string value)
        {
            return string.Format("{0}{1}", value.Substring(0, value.Length - 1), ((char) (value[value.Length - 1] + 1)));
        }
    }
}
