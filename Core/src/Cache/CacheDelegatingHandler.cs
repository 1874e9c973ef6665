using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;

namespace Core.Cache
{
  /// <summary>
  /// Answers GET requests from the cache while the cached copy is valid, unless forceReload is
  /// set; a successful download is stored for expiredIn. The key is the MD5 of the url as the
  /// caller wrote it.
  /// </summary>
  public class CacheDelegatingHandler : DelegatingHandler
  {
    private readonly CacheManagerV2 _cache;
    private readonly TimeSpan _expiredIn;
    private readonly bool _forceReload;

    public CacheDelegatingHandler(CacheManagerV2 cache, TimeSpan expiredIn, bool forceReload)
    {
      _cache = cache;
      _expiredIn = expiredIn;
      _forceReload = forceReload;
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
      if (request.Method != HttpMethod.Get)
        return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

      var key = MD5Core.GetHashString(request.RequestUri.OriginalString);
      if (!_forceReload && _cache.TryGet(key, out var cached))
        return new HttpResponseMessage(HttpStatusCode.OK) { RequestMessage = request, Content = new ByteArrayContent(cached) };

      var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
      if (!response.IsSuccessStatusCode || response.Content == null)
        return response;

      var content = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
      _cache.Put(key, content, _expiredIn);
      var headers = response.Content.Headers;
      response.Content = new ByteArrayContent(content);
      foreach (var header in headers)
        response.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
      return response;
    }
  }
}
