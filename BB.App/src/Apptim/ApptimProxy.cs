/*
 * Forwards monitoring events and operation start and stop notifications to every registered Apptim
 * logger as text lines. It subscribes to the aggregator in the constructor and unsubscribes in
 * Dispose. Initialize is empty, so all the work happens through the subscriptions.
 */
using BB.Controllers;
using BB.Features.Monitoring;
using BB.Features.Utils.ControllerInitializer;
using System;

namespace BB.App.Apptim
{
    internal class ApptimProxy : IRootControllerInitializer
    {
        private readonly IApptimLogger[] _loggers;
        private readonly MonitoringEventAggregator _eventAggregator;

        public ApptimProxy(IApptimLogger[] loggers, MonitoringEventAggregator eventAggregator)
        {
            _loggers = loggers;
            _eventAggregator = eventAggregator;

            // With no loggers there is nothing to forward, so no subscriptions are made.
            if (_loggers.Length == 0)
                return;

            _eventAggregator.EventFired.Subscribe(OnEventFired);
            _eventAggregator.OperationStarted.Subscribe(OnOperationStarted);
            _eventAggregator.OperationStopped.Subscribe(OnOperationStopped);
        }

        private void OnOperationStopped(string name)
        {
            foreach (IApptimLogger logger in _loggers)
            {
                // Operation lines take the form "name, START" or "name, STOP", while plain events
                // are logged by name alone.
                logger.Log($"{name}, STOP");
            }
        }

        private void OnOperationStarted(string name)
        {
            foreach (IApptimLogger logger in _loggers)
            {
                logger.Log($"{name}, START");
            }
        }

        private void OnEventFired(string name)
        {
            foreach (IApptimLogger logger in _loggers)
            {
                logger.Log(name);
            }
        }

        public void Dispose()
        {
            _eventAggregator.EventFired.Unsubscribe(OnEventFired);
            _eventAggregator.OperationStarted.Unsubscribe(OnOperationStarted);
            _eventAggregator.OperationStopped.Unsubscribe(OnOperationStopped);
        }

        public void Initialize(RootController rootController)
        {
        }
    }
}
