/*
 * Loads the event definitions from the embedded resource BB.GeneratedEvents.json in the assembly
 * of the type given at construction. It parses them into a full events configuration and disposes
 * the resource stream afterwards.
 */
using BB.MonosyneExt;
using EventStream.Configuration;
using System;

namespace BB.App.EventStreaming
{
    public class EventStreamingConfigurationReader : IEventStreamingConfigurationReader
    {
        private readonly Type _eventConfigurationType;

        public EventStreamingConfigurationReader(Type eventConfigurationType)
        {
            _eventConfigurationType = eventConfigurationType;
        }

        public EventsConfiguration Read()
        {
            var assembly = _eventConfigurationType.Assembly;
            using (var configStream = assembly.GetManifestResourceStream("BB.GeneratedEvents.json"))
            {
                return new ConfigParser(configStream).ReadFullConfig();
            }
        }
    }
}
