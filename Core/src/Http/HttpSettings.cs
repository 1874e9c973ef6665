using System;

namespace Core.Http
{
  /// <summary>
  /// Timeout and compression of the HTTP clients made by HttpClientFactory.
  /// </summary>
  public class HttpSettings
  {
    public static readonly TimeSpan DefaultTimeout = TimeSpan.FromSeconds(100);

    public TimeSpan HttpTimeout { get; set; } = DefaultTimeout;
    public bool IsCompressionDeflateEnabled { get; set; }
    public bool IsCompressionGzipEnabled { get; set; }
  }

  public interface IHttpSettingsProvider
  {
    HttpSettings GetHttpSettings();
  }

  /// <summary>
  /// The game's HTTP settings: the core settings plus retry timing.
  /// </summary>
  public interface IClientHttpSettings
  {
    HttpSettings CoreHttpSettings { get; }
    int[] MinimalResponseTimesInMs { get; }
    int NetworkCheckIntervalMs { get; }
  }
}
