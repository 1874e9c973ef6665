/*
 * Decorator over another handler factory. Create builds the inner handler and, if diagnostics are
 * enabled at that moment, wraps it in the diagnostics delegating handler. The event subscription,
 * the proxy support flag and handler type changes all pass straight through to the inner factory,
 * so callers see the same behaviour apart from the wrapping.
 */
using BB.App.AkamaiDiagnostics.Common;
using Core.Http;
using System;
using System.Net.Http;

namespace BB.App.AkamaiDiagnostics.HttpClientHandlerCommon
{
    internal class AkamaiDiagnosticsHttpMessageHandlerProxyFactory : IHttpMessageHandlerFactory
    {
        private readonly IAkamaiDiagnosticsSettings _akamaiDiagnosticsSettings;
        private readonly IHttpMessageHandlerFactory _httpMessageHandlerFactory;
        /// <summary>
        /// Builds a diagnostics delegating handler around the inner handler it is given.
        /// </summary>
        private readonly Func<HttpMessageHandler, AkamaiDiagnosticsHttpMessageDelegatingHandler> _akamaiDiagnosticsHttpMessageDelegatingHandlerFactory;

        /// <summary>
        /// Subscribers are attached to the inner factory's event, so the inner factory raises them
        /// directly.
        /// </summary>
        public event Action<string> HandlerTypeChanged
        {
            add => _httpMessageHandlerFactory.HandlerTypeChanged += value;
            remove => _httpMessageHandlerFactory.HandlerTypeChanged -= value;
        }

        public bool IsProxySupported => _httpMessageHandlerFactory.IsProxySupported;

        public AkamaiDiagnosticsHttpMessageHandlerProxyFactory(
            IAkamaiDiagnosticsSettings akamaiDiagnosticsSettings,
            IHttpMessageHandlerFactory httpMessageHandlerFactory,
            Func<HttpMessageHandler, AkamaiDiagnosticsHttpMessageDelegatingHandler> akamaiDiagnosticsHttpMessageDelegatingHandlerFactory)
        {
            _akamaiDiagnosticsSettings = akamaiDiagnosticsSettings;
            _httpMessageHandlerFactory = httpMessageHandlerFactory;
            _akamaiDiagnosticsHttpMessageDelegatingHandlerFactory = akamaiDiagnosticsHttpMessageDelegatingHandlerFactory;
        }

        public HttpMessageHandler Create()
        {
            HttpMessageHandler result = _httpMessageHandlerFactory.Create();

            // The flag is checked on each Create, so a handler created while diagnostics are off
            // never gets the wrapper, even if they are turned on later.
            if (!_akamaiDiagnosticsSettings.IsEnabled)
            {
                return result;
            }

            return _akamaiDiagnosticsHttpMessageDelegatingHandlerFactory.Invoke(result);
        }

        public void SetHandlerType(string handlerType)
        {
            _httpMessageHandlerFactory.SetHandlerType(handlerType);
        }
    }
}
