/*
 * Wraps another IApiLogger so every call is forwarded unchanged and each HTTP round trip also
 * becomes two timing events on the shared aggregator. OnExecuted stamps the response with the
 * current time. OnProcessed later reads and removes that stamp, raising ApiRequestExecuted with
 * the response's own ResponseTime and ApiResponseDeserialized with the time since the stamp.
 * OnInvalidResponse drops the stamp without raising anything, so a response is measured only when
 * OnExecuted comes before OnProcessed.
 */
using System;
using System.Collections.Generic;
using ApiCommunication.Exceptions;
using ApiCommunication.Logger;
using ApiCommunication.Network;
using Core.Http;

namespace BB.Features.Chef.Infrastructure.Monitoring
{
    internal class ChefApiLoggerLoadingMonitoringDecorator : IApiLogger
    {
        private readonly IApiLogger _apiLogger;

        private readonly ChefLoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        /// <summary>
        /// Keyed by the response object, and an entry lives only between OnExecuted and either
        /// OnProcessed or OnInvalidResponse.
        /// </summary>
        private readonly Dictionary<HttpResponse<string>, DateTime> _responses = new Dictionary<HttpResponse<string>, DateTime>();
        
        public ChefApiLoggerLoadingMonitoringDecorator(IApiLogger apiLogger,
            ChefLoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _apiLogger = apiLogger;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }
        
        public void OnStart(RpcAddress rpcAddress, object request)
        {
            _apiLogger.OnStart(rpcAddress, request);
        }

        public void OnExecuted(HttpResponse<string> response)
        {
            _apiLogger.OnExecuted(response);

            _responses[response] = Time.Now;
        }

        public void OnProcessed<T>(RpcAddress rpcAddress, object request, HttpResponse<string> response, UniformResponse<T> apiResponse)
        {
            _apiLogger.OnProcessed(rpcAddress, request, response, apiResponse);

            // A response processed without an earlier OnExecuted, or processed a second time, has
            // no entry and raises no events.
            if (!_responses.TryGetValue(response, out DateTime executedTime))
            {
                return;
            }
            
            _responses.Remove(response);
            
            _loadingMonitoringEventAggregator.ApiRequestExecuted.Raise((rpcAddress.RpcMethod, TimeSpan.FromMilliseconds(response.ResponseTime)));
            // Example: a response executed at 10.000 s and processed at 10.250 s reports 250 ms of
            // deserialization time for that RPC method.
            _loadingMonitoringEventAggregator.ApiResponseDeserialized.Raise((rpcAddress.RpcMethod, Time.Now - executedTime));
        }

        public void OnInvalidResponse(RpcAddress rpcAddress, object request, HttpResponse<string> response, InvalidResponseException ex)
        {
            _apiLogger.OnInvalidResponse(rpcAddress, request, response, ex);
            _responses.Remove(response);
        }
    }
}
