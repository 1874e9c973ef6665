/*
 * Contract for setting up event streaming late, from an events configuration and factory functions
 * for the settings, ambient context and dispatcher. It also offers Invalidate and an IsInitialized
 * flag.
 */
using System;
using EventStream;
using EventStream.Abstractions;
using EventStream.Configuration;
using XLog;

namespace BB.App.EventStreaming
{
    public interface IEventStreamLateInitializer
    {
        void Initialize(
            EventsConfiguration configuration,
            Func<global::EventStream.EventStreamSettings> getSettingsFunc,
            Func<IAmbientContext> getAmbientContextFunc,
            Func<IEventDispatcher> getEventDispatcherFunc);

        void Invalidate();

        bool IsInitialized { get; }
    }
}
