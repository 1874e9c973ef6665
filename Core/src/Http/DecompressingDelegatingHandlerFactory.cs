using System.Net;
using System.Net.Http;

namespace Core.Http
{
  /// <summary>
  /// Makes handlers that accept gzip and deflate answers and hand them on decompressed.
  /// </summary>
  public class DecompressingDelegatingHandlerFactory : IDelegatingHandlerFactory
  {
    public DelegatingHandler Create()
    {
      return new PassThroughHandler(new HttpClientHandler
      {
        AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
      });
    }

    private sealed class PassThroughHandler : DelegatingHandler
    {
      public PassThroughHandler(HttpMessageHandler innerHandler) : base(innerHandler)
      {
      }
    }
  }
}
