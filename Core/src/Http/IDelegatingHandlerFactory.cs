using System.Net.Http;

namespace Core.Http
{
  /// <summary>
  /// Makes the message handler an HTTP client sends its requests through.
  /// </summary>
  public interface IDelegatingHandlerFactory
  {
    DelegatingHandler Create();
  }
}
