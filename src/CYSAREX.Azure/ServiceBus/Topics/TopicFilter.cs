/*
 * Names a subscription filter and holds its SQL rule; the default matches every message under the
 * name "AllMessages".
 */
#region Usings

using Microsoft.ServiceBus.Messaging;

#endregion

namespace CYSAREX.Azure.ServiceBus.Topics
{
    public class TopicFilter
    {
        public SqlFilter Filter { get; set; }
        public string Name { get; set; }

        public TopicFilter()
        {
            Name = "AllMessages";
            Filter = new TrueFilter();
        }

        /// <summary>
        /// Name feeds the subscription name, so changing it after Subscribe makes later calls
        /// address a different subscription.
        /// </summary>
        public void CreateFilter(string name, string filterExpression)
        {
            Name = name;
            Filter = new SqlFilter(filterExpression);
        }
    }
}
