/*
 * Decorates another handler factory. When the login service settings are enabled, each created
 * handler is wrapped in the gateway delegating handler built by an injected factory function.
 * Proxy support, handler type selection and the handler-type-changed event are forwarded to the
 * inner factory unchanged.
 */
using System;
using System.Net.Http;
using BB.Features.UserService.Login;
using BB.Features.Zuul.Gateway;
using Core;
using Core.Http;
using XLog;
using BB.Logging;

namespace BB.Features.Communication.Gateway
{
	public class GatewayHttpMessageHandlerFactoryDecorator : IHttpMessageHandlerFactory
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(GatewayHttpMessageHandlerFactoryDecorator), LogCategory.Core);

		private readonly ILoginServiceSettings _loginServiceSettings;
		private readonly IHttpMessageHandlerFactory _httpMessageHandlerFactory;
		private readonly Func<HttpMessageHandler, GatewayHttpMessageDelegatingHandler> _gatewayHttpMessageDelegatingHandlerFactory;

		/// <summary>
		/// Subscriptions go straight to the inner factory, so handlers added here are raised by it,
		/// not by this decorator.
		/// </summary>
		public event Action<string> HandlerTypeChanged
		{
			add { _httpMessageHandlerFactory.HandlerTypeChanged += value; }
			remove { _httpMessageHandlerFactory.HandlerTypeChanged -= value; }
		}

		public GatewayHttpMessageHandlerFactoryDecorator(
			ILoginServiceSettings loginServiceSettings,
			IHttpMessageHandlerFactory httpMessageHandlerFactory,
			Func<HttpMessageHandler, GatewayHttpMessageDelegatingHandler> gatewayHttpMessageDelegatingHandlerFactory
			)
		{
			_loginServiceSettings = loginServiceSettings;
			_httpMessageHandlerFactory = httpMessageHandlerFactory;
			_gatewayHttpMessageDelegatingHandlerFactory = gatewayHttpMessageDelegatingHandlerFactory;
		}

		public bool IsProxySupported => _httpMessageHandlerFactory.IsProxySupported;

		public HttpMessageHandler Create()
		{
			var httpMessageHandler = _httpMessageHandlerFactory.Create();
			try
			{
				// Enabled is read on every Create call, so changing the setting affects only
				// handlers created afterwards.
				return _loginServiceSettings.Enabled
				       ? _gatewayHttpMessageDelegatingHandlerFactory(httpMessageHandler)
				       : httpMessageHandler;
			}
			catch (ObjectDisposedException ex)
			{
				// If reading the settings or building the wrapper throws ObjectDisposedException,
				// the error is logged and the inner handler is returned without gateway
				// processing.
				Log.Info("Trying to resolve disposed object", ex);
				return httpMessageHandler;
			}
		}

		public void SetHandlerType(string handlerType) => _httpMessageHandlerFactory.SetHandlerType(handlerType);
	}
}
