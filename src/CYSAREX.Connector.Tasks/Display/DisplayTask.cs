/*
 * Publishes JSON display messages through AppEvents on a timer and holds back unchanged repeats.
 * Update compares the new serialized content with the last content sent for that message type, and
 * resends identical content only once the last send is more than a minute old. The last sent
 * content for each type is kept in a history. When the app is asked to quit, an OnQuitRequest
 * message with empty content is published.
 */
using System;
using System.Collections.Generic;
using CYSAREX.Connector.Events;
using CYSAREX.Connector.Helpers.Json;
using CYSAREX.Connector.Parameters;
using CYSAREX.Connector.Providers.Connection;

namespace CYSAREX.Connector.Tasks.Display
{
    public partial class DisplayTask : BaseIntervaledTask<DisplayTask>, ITask
    {
        /// <summary>
        /// Last content sent for each message type, as JSON text plus the send time; an entry
        /// exists only after a message of that type has been published.
        /// </summary>
        private readonly Dictionary<DisplayMessageType, UpdateValue> _updateHistory = new Dictionary<DisplayMessageType, UpdateValue>();

        /// <summary>
        /// The quit subscription is added per instance and never removed here, so every constructed
        /// DisplayTask publishes its own OnQuitRequest message on quit.
        /// </summary>
        public DisplayTask()
        {
            AppEvents.OnQuitRequest += (sender, args) =>
            {
                AppEvents.RaiseDisplayUpdate(
                    JsonHelper.ToJson(
                        new DisplayMessage
                        {
                            ContentType = DisplayMessageType.OnQuitRequest,
                            Content = string.Empty
                        }
                    )
                );
            };
        }

        public void Start()
        {
            // DisplayUpdater runs once every TsConnectorParameters.DisplayTaskInterval.
            StartIntervals(TsConnectorParameters.DisplayTaskInterval, DisplayUpdater);
        }

        /// <summary>
        /// A message is skipped only when its type was sent before, the serialized content is
        /// equal, and that send was at most a minute ago. Example: content sent at t is skipped at
        /// t+30s and sent again at t+61s. The history changes only when a message is sent, so the
        /// next window then starts at t+61s. Any change in content is sent at once.
        /// </summary>
        private void Update(DisplayMessageType displayMessageType, object content)
        {
            // Serialized once here for the comparison; the envelope below serializes the raw
            // content again.
            var serializedContent = JsonHelper.ToJson(content);

            if (_updateHistory.ContainsKey(displayMessageType))
            {
                var previous = _updateHistory[displayMessageType];

                if (serializedContent.Equals(previous.Content))
                {
                    if (previous.UtcMoment >= DateTime.UtcNow.AddMinutes(-1))
                    {
                        return;
                    }
                }
            }

            AppEvents.RaiseDisplayUpdate(
                JsonHelper.ToJson(
                    new DisplayMessage
                    {
                        ContentType = displayMessageType,
                        Content = content
                    }
                )
            );

            // Update History
            _updateHistory[displayMessageType] = new UpdateValue
            {
                Content = serializedContent,
                UtcMoment = DateTime.UtcNow
            };
        }

        /// <summary>
        /// Dropping the entry makes the next Update for that type publish even when the content is
        /// unchanged.
        /// </summary>
        private void RemoveHistory(DisplayMessageType displayMessageType)
        {
            _updateHistory.Remove(displayMessageType);
        }

        /// <summary>
        /// Has the same effect as RemoveHistory.
        /// </summary>
        private void RemoveHistoryEntry(DisplayMessageType displayMessageType)
        {
            _updateHistory.Remove(displayMessageType);
        }

        /// <summary>
        /// History record: Content is the JSON text compared in Update, and UtcMoment is when it
        /// was last published.
        /// </summary>
        private class UpdateValue
        {
            public string Content { get; set; }
            public DateTime UtcMoment { get; set; }
        }
    }
}
