/*
 * Holds the settings LogDispatcher reads, fixed at construction: a minimum level, a flag set of
 * output sinks, a timestamp switch and the tags allowed through.
 */
namespace Passage.Assets.Scripts.Logging
{
    public class LoggerConfiguration
    {
        public LoggerConfiguration(
            LogLevel logFromLevel,
            LogListenerTypes logListenerTypes,
            bool appendTimestamp,
            params LogTag[] tags)
        {
            LogFromLevel = logFromLevel;
            LogListenerTypes = logListenerTypes;
            AppendTimestamp = appendTimestamp;
            Tags = tags;
        }

        public LogLevel LogFromLevel { get; private set; }
        public LogListenerTypes LogListenerTypes { get; private set; }
        public LogTag[] Tags { get; private set; }
        public bool AppendTimestamp { get; private set; }

        public bool HasLogListenerType(LogListenerTypes listenerType)
        {
            // With listeners Console | ScreenLogger, asking for Console leaves a non-zero bit and
            // returns true; the enum values must be distinct bits.
            return (listenerType & LogListenerTypes) != 0;
        }

        /// <summary>
        /// Returns true as soon as any configured tag equals any requested tag; an empty array on
        /// either side gives false.
        /// </summary>
        public bool HasOneOfTags(params LogTag[] tags)
        {
            for (int index = 0; index < Tags.Length; index++)
            {
                for (int tagIndex = 0; tagIndex < tags.Length; tagIndex++)
                {
                    if (Tags[index] == tags[tagIndex])
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
