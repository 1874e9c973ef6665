/*
 * Declares the event stream service, with separate Initialize and Configure-from-dynamic-config
 * steps, and a reader that produces the events configuration.
 */
using XLog;
using DynamicConfig;
using EventStream;
using EventStream.Configuration;
using EventStream.Abstractions;
using Ioc;

namespace BB.App.EventStreaming
{
    public interface IEventStreamService
    {
        void Initialize();
        void Configure(IDynamicConfig dynamicConfig);
    }

    public interface IEventStreamingConfigurationReader
    {
        EventsConfiguration Read();
    }
}
