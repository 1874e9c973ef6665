using System;
using System.Net;
using System.Net.Http;

namespace Core.Http
{
  /// <summary>
  /// Makes the message handlers under the app's HTTP clients. The handler type names a kind of
  /// handler; setting another one raises HandlerTypeChanged.
  /// </summary>
  public interface IHttpMessageHandlerFactory
  {
    event Action<string> HandlerTypeChanged;
    bool IsProxySupported { get; }
    HttpMessageHandler Create();
    void SetHandlerType(string handlerType);
  }

  /// <summary>
  /// Applies settings to a new HttpClientHandler.
  /// </summary>
  public interface IHttpClientHandlerConfigurator
  {
    void Configure(HttpClientHandler httpClientHandler);
  }

  /// <summary>
  /// Sets automatic decompression from the HTTP settings.
  /// </summary>
  public class HttpClientHandlerConfigurator : IHttpClientHandlerConfigurator
  {
    private readonly IHttpSettingsProvider _settingsProvider;

    public HttpClientHandlerConfigurator(IHttpSettingsProvider settingsProvider)
    {
      _settingsProvider = settingsProvider;
    }

    public void Configure(HttpClientHandler httpClientHandler)
    {
      var settings = _settingsProvider.GetHttpSettings();
      var decompression = DecompressionMethods.None;
      if (settings.IsCompressionGzipEnabled)
        decompression |= DecompressionMethods.GZip;
      if (settings.IsCompressionDeflateEnabled)
        decompression |= DecompressionMethods.Deflate;
      httpClientHandler.AutomaticDecompression = decompression;
    }
  }

  /// <summary>
  /// Makes configured HttpClientHandlers; they follow the system proxy.
  /// </summary>
  public class HttpClientHandlerFactory : IHttpMessageHandlerFactory
  {
    private readonly IHttpClientHandlerConfigurator _configurator;
    private string _handlerType;

    public HttpClientHandlerFactory(IHttpClientHandlerConfigurator configurator)
    {
      _configurator = configurator;
    }

    public event Action<string> HandlerTypeChanged = delegate { };

    public bool IsProxySupported => true;

    public HttpMessageHandler Create()
    {
      var handler = new HttpClientHandler { UseProxy = true };
      _configurator.Configure(handler);
      return handler;
    }

    public void SetHandlerType(string handlerType)
    {
      if (_handlerType == handlerType)
        return;
      _handlerType = handlerType;
      HandlerTypeChanged(handlerType);
    }
  }

  /// <summary>
  /// Makes HttpClients over handlers of the handler factory, with the timeout of the HTTP
  /// settings. Each client owns its handler.
  /// </summary>
  public class HttpClientFactory : IDisposable
  {
    private readonly IHttpMessageHandlerFactory _handlerFactory;
    private readonly IHttpSettingsProvider _settingsProvider;

    public HttpClientFactory(IHttpMessageHandlerFactory handlerFactory, IHttpSettingsProvider settingsProvider)
    {
      _handlerFactory = handlerFactory;
      _settingsProvider = settingsProvider;
    }

    public HttpClient Create()
    {
      return Configure(new HttpClient(_handlerFactory.Create(), true));
    }

    /// <summary>
    /// Puts the given handler in front of a new handler of the factory.
    /// </summary>
    public HttpClient Create(DelegatingHandler handler)
    {
      handler.InnerHandler = _handlerFactory.Create();
      return Configure(new HttpClient(handler, true));
    }

    public void Dispose()
    {
    }

    private HttpClient Configure(HttpClient client)
    {
      client.Timeout = _settingsProvider.GetHttpSettings().HttpTimeout;
      return client;
    }
  }
}
