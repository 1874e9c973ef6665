/*
 * Wraps an API logger so every call still reaches the inner logger, and while a loading window is
 * being monitored it also turns request timings into monitoring events. OnExecuted stores each
 * response with the time since monitoring start. OnProcessed later looks that time up and raises a
 * Request event, plus a Deserialize event for methods listed in the context. Enable and Disable
 * switch the window: when enabled it listens for loading finished or cancelled, and when disabled
 * it clears stored responses and waits for the next feature loading start. The constructor picks
 * the starting state from the context's Monitored flag.
 */
using System;
using System.Linq;
using ApiCommunication.Logger;
using ApiCommunication.Network;
using Core.Http;
using BB.Utils;
using Core.Utils;

namespace BB.Features.LoadingMonitoring
{
    public class ApiLoggerLoadingMonitoringDecorator : IApiLogger
    {
        private readonly IApiLogger _instance;
        private readonly LoadingMonitoringEventAggregator _eventAggregator;
        private readonly ILoadingMonitoringContext _monitoringContext;
        /// <summary>
        /// Keyed by response instance. TryAdd keeps the first time if the same response is executed
        /// twice, and entries stay until Disable clears the map.
        /// </summary>
        private readonly ConcurrentDictionary<HttpResponse<string>, TimeSpan> _responses = new ConcurrentDictionary<HttpResponse<string>, TimeSpan>();

        private bool _enabled;

        public ApiLoggerLoadingMonitoringDecorator(IApiLogger instance, LoadingMonitoringEventAggregator eventAggregator, ILoadingMonitoringContext monitoringContext)
        {
            _instance = instance;
            _eventAggregator = eventAggregator;
            _monitoringContext = monitoringContext;

            if (_monitoringContext.Monitored)
            {
                Enable();
            }
            else
            {
                Disable();
            }
        }

        public void OnStart(RpcAddress rpcAddress, object request)
        {
            _instance.OnStart(rpcAddress, request);
        }

        public void OnExecuted(HttpResponse<string> response)
        {
            _instance.OnExecuted(response);

            if (!_enabled)
            {
                return;
            }

            _responses.TryAdd(response, LoadingMonitoringTime.SinceStart);
        }

        public void OnProcessed<T>(RpcAddress rpcAddress, object request, HttpResponse<string> response, UniformResponse<T> apiResponse)
        {
            _instance.OnProcessed(rpcAddress, request, response, apiResponse);

            if (!_enabled)
            {
                return;
            }

            if (_responses.TryGetValue(response, out TimeSpan sinceStart))
            {
                // ResponseTime is divided by 1000 so it can be subtracted from seconds, and the
                // event starts that long before the stored time. For example, a stored 12.5 s and
                // a ResponseTime of 500 give start 12.0 s and length 0.5 s.
                float responseTime = response.ResponseTime / 1000f;

                _eventAggregator.MonitoringEventFired.Raise(new LoadingMonitoringEvent($"Request: {rpcAddress.RpcMethod}",
                    LoadingMonitoringEventCategory.Request,sinceStart.TotalSeconds - responseTime,
                    responseTime));

                if (_monitoringContext.MonitoredResponsesDeserialization.IsNullOrEmpty() == false
                    && _monitoringContext.MonitoredResponsesDeserialization.Contains(rpcAddress.RpcMethod))
                {
                    // The computed start works out to the stored time again, so the event spans
                    // from OnExecuted to now. For example, stored 12.5 s and now 12.8 s give start
                    // 12.5 s and length 0.3 s.
                    var end = LoadingMonitoringTime.SinceStart;
                    var deserializationTime = end - sinceStart;

                    _eventAggregator.MonitoringEventFired.Raise(new LoadingMonitoringEvent(
                        $"Deserialize: {rpcAddress.RpcMethod}",
                        LoadingMonitoringEventCategory.DeserializeResponse,
                        (end - deserializationTime).TotalSeconds,
                        deserializationTime.TotalSeconds));
                }
            }
        }

        public void OnInvalidResponse(RpcAddress rpcAddress, object request, HttpResponse<string> response, global::ApiCommunication.Exceptions.InvalidResponseException ex)
        {
            _instance.OnInvalidResponse(rpcAddress, request, response, ex);
        }

        /// <summary>
        /// A cancelled loading is routed to the finished handler, so both end the window the same
        /// way.
        /// </summary>
        private void OnLoadingCanceled(string name) => OnLoadingFinished(name);

        private void OnLoadingFinished(string _)
        {
            if (!_enabled)
            {
                return;
            }

            Disable();
        }

        private void LoadingStarted(string _)
        {
            if (_enabled)
            {
                return;
            }

            Enable();
        }

        /// <summary>
        /// Enable and Disable swap subscriptions so only one set is live at a time. The early
        /// returns in the handlers stop a repeated event from subscribing twice.
        /// </summary>
        private void Enable()
        {
            _enabled = true;

            _eventAggregator.FeatureLoadingStarted.Unsubscribe(LoadingStarted);
            _eventAggregator.LoadingFinished.Subscribe(OnLoadingFinished);
            _eventAggregator.LoadingCancelled.Subscribe(OnLoadingCanceled);
        }

        private void Disable()
        {
            _enabled = false;

            _eventAggregator.LoadingFinished.Unsubscribe(OnLoadingFinished);
            _eventAggregator.LoadingCancelled.Unsubscribe(OnLoadingCanceled);

            _responses.Clear();

            _eventAggregator.FeatureLoadingStarted.Subscribe(LoadingStarted);
        }
    }
}
