/*
 * Registers the event streaming services: a shared instrumentation facade, ambient context,
 * settings and error reporter, a buffering dispatcher, and an HTTP event sender wrapped in a
 * storing proxy. The library's own EventStreamSettings is built once from the app's
 * IEventStreamSettings by copying its enabled and sampling flags. The same logging conveyor step
 * type serves both the general and the Zuul request conveyors. The configuration reader receives
 * the GeneratedEvents type as its Type parameter.
 */
using System;
using ApiCommunication.API.Infra.Conveyor;
using BB.Device;
using BB.Features;
using BB.Features.Communication.Common;
using BB.Features.Communication.Common.RequestConveyors;
using BB.Features.Composition.Infra;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Storage;
using BB.Features.Zuul;
using EventStream;
using EventStream.Abstractions;
using EventStream.Dispatchers;
using EventStream.Storage;
using Ioc;

namespace BB.App.EventStreaming.Composition
{
    public class EventStreamModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IEventStreamService, EventStreamService>();
            builder.Register<IInstrumentationFacade, InstrumentationFacade>()
                   .SingleInstance();
            builder.Register<IEventDispatcher, BufferingEventDispatcher>();
            // AsSelf lets the concrete AmbientContext be resolved as well as the interface.
            builder.Register<IAmbientContext, AmbientContext>()
                   .AsSelf()
                   .SingleInstance();
            builder.Register<IEventStreamSettings, EventStreamSettings>()
                   .SingleInstance();
            builder.RegisterForDecorating<IEventSender, HttpEventSender>();
            // The HTTP sender is registered for decorating and this decorator wraps it, so
            // IEventSender resolves to a StoringEventSenderProxy around the HttpEventSender.
            builder.RegisterDelegateDecorator<IEventSender>((container, sender) => new StoringEventSenderProxy(sender));
            // SingleInstance, so the flags are copied once and later changes in
            // IEventStreamSettings do not reach this object.
            builder.RegisterDelegate((resolver) =>
            {
                var settings = resolver.Resolve<IEventStreamSettings>();
                return new global::EventStream.EventStreamSettings
                {
                    IsEnabled = settings.IsEnabled,
                    IsSamplingEnabled = settings.IsSamplingEnabled,
                };
            }).SingleInstance();
            builder.Register<IErrorReporter, EventStreamErrorReporter>()
                   .SingleInstance();
            builder.Register<IRequestConveyorStep, LoggingRequestConveyorStep>()
                   .SingleInstance();
            builder.Register<IZuulRequestConveyorStep, LoggingRequestConveyorStep>()
                   .SingleInstance();
            builder.Register<IEventStreamingConfigurationReader, EventStreamingConfigurationReader>()
                   .WithParameter(new TypedParameter(typeof(Type), typeof(GeneratedEvents)));
        }
    }
}
