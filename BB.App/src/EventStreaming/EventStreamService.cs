/*
 * Starts event streaming in two phases and routes logging into it. Initialize resets the late
 * initializer and starts the stream at once only when a service URL is already stored. Configure
 * loads dynamic configuration into the settings, starts the stream if it is not yet initialized,
 * and adds log targets. Error entries always get a target. Extra per-level targets are added only
 * when the last user's id appears in the logging configuration. Startup reads the generated event
 * definitions and passes them, with the settings, ambient context and dispatcher factories, to the
 * late initializer.
 */
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Settings;
using BB.Utils;
using DynamicConfig;
using EventStream;
using EventStream.Abstractions;
using EventStream.Configuration;

using XLog;

using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.App.EventStreaming
{
    public class EventStreamService : IEventStreamService
    {
        private readonly Func<global::EventStream.EventStreamSettings> _getSettingsFunc;
        private readonly IEventStreamLateInitializer _eventStreamLateInitializer;
        private readonly IEventStream _eventStream;
        private readonly IInstrumentationFacade _instrumentationFacade;
        private readonly IEventStreamingConfigurationReader _configurationReader;
        private readonly Func<IAmbientContext> _getAmbientContextFunc;
        private readonly Func<IEventDispatcher> _getEventDispatcherFunc;
        private readonly ApplicationSettings _applicationSettings;
        private readonly IEventStreamSettings _eventStreamSettings;

        public EventStreamService(Func<global::EventStream.EventStreamSettings> getSettingsFunc,
                                  IEventStreamLateInitializer eventStreamLateInitializer,
                                  IEventStream eventStream,
                                  IInstrumentationFacade instrumentationFacade,
                                  IEventStreamingConfigurationReader configurationReader,
                                  Func<IAmbientContext> getAmbientContextFunc,
                                  Func<IEventDispatcher> getEventDispatcherFunc,
                                  ApplicationSettings applicationSettings,
                                  IEventStreamSettings eventStreamSettings)
        {
            _getSettingsFunc = getSettingsFunc;
            _eventStreamLateInitializer = eventStreamLateInitializer;
            _eventStream = eventStream;
            _instrumentationFacade = instrumentationFacade;
            _configurationReader = configurationReader;
            _getAmbientContextFunc = getAmbientContextFunc;
            _getEventDispatcherFunc = getEventDispatcherFunc;
            _applicationSettings = applicationSettings;
            _eventStreamSettings = eventStreamSettings;
        }

        public void Initialize()
        {
            // Invalidate runs before the configured check, so the late initializer is reset even
            // when no URL is stored yet; startup is then left to Configure.
            _eventStreamLateInitializer.Invalidate();
            if (_eventStreamSettings.IsConfigured)
            {
                InitializeEventStream();
            }
        }

        public void Configure(IDynamicConfig dynamicConfig)
        {
           // Stores URL, timeout, compression and flags from dynamic configuration before the
           // stream is started below.
           _eventStreamSettings.Initialize(dynamicConfig);

           // Starts the stream only if the late initializer reports it is not initialized yet, for
           // example when Initialize found no stored URL.
           TryInitializeEventStream();
           _instrumentationFacade.AppConfigured(dynamicConfig);

          // Entries at exactly Error level always go to a text error target, independent of the
          // user.
          var eventStreamTargetConfigs = new List<TargetConfig> {
              new TargetConfig(LogLevel.Error, LogLevel.Error, new EventStreamTextErrorTarget(_eventStream, _getAmbientContextFunc()))
          };

            // Per-user log forwarding applies only when a last user id is known.
            if (_applicationSettings.LastUserId.Value != null)
            {

                // Each entry needs a level name, parsed ignoring case, and a users list whose
                // items are compared as strings. An unknown level name makes Enum.Parse throw, and
                // a missing key makes the dictionary lookup throw.
                var userDependLoggingConfigs = dynamicConfig.GetArrayOf<Dictionary<object, object>>("logging:write_to_eventstream")
                        .Select(map => new
                        {
                            Level = (LogLevel)Enum.Parse(typeof(LogLevel), (string)map["level"], true),
                            Users = Enumerable.ToHashSet(((IEnumerable<object>)map["users"]).Select(x => x.ToString()))
                        })
                        .ToArray();

                foreach (var config in userDependLoggingConfigs)
                {
                     // For example, an entry with level Debug whose users include the last user id
                     // adds a target covering Debug up to Event.
                     if (config.Users.Contains(_applicationSettings.LastUserId.Value)) {
                        eventStreamTargetConfigs.Add(new TargetConfig(config.Level, LogLevel.Event, new EventStreamLogTarget(_eventStream)));
                     }
                }
            }

          // All collected targets are added to the default log manager's target list in one
          // configuration call.
          LogManager.Default.Config.Configure(targetConfigs =>
          {
              targetConfigs.AddRange(eventStreamTargetConfigs);
          });
        }

        private void TryInitializeEventStream()
        {
            if (!_eventStreamLateInitializer.IsInitialized)
            {
                InitializeEventStream();
            }
        }

        /// <summary>
        /// Reads the event definitions first, then reports app initialization, then hands the
        /// definitions and the three factories, uninvoked, to the late initializer.
        /// </summary>
        private void InitializeEventStream()
        {
            var config = _configurationReader.Read();
            _instrumentationFacade.AppInitialized();
            _eventStreamLateInitializer.Initialize(config, _getSettingsFunc, _getAmbientContextFunc, _getEventDispatcherFunc);
        }
    }
}
