using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Core.Http
{
  /// <summary>
  /// Reads the headers of a response message, content headers included.
  /// </summary>
  public interface IHttpResponseHeadersProvider
  {
    IEnumerable<KeyValuePair<string, IEnumerable<string>>> GetHeaders(HttpResponseMessage message);
  }

  /// <summary>
  /// Response headers by name, names compared without case; values of a repeated name are
  /// joined in order.
  /// </summary>
  public class HttpResponseHeaders
  {
    private readonly Dictionary<string, List<string>> _headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

    public HttpResponseHeaders(IEnumerable<KeyValuePair<string, IEnumerable<string>>> headers)
    {
      foreach (var header in headers)
      {
        if (!_headers.TryGetValue(header.Key, out var values))
          _headers[header.Key] = values = new List<string>();
        values.AddRange(header.Value);
      }
    }

    public bool TryGet(string name, out IReadOnlyList<string> values)
    {
      var found = _headers.TryGetValue(name, out var list);
      values = found ? list : null;
      return found;
    }

    public bool Contains(string name)
    {
      return _headers.ContainsKey(name);
    }

    public IReadOnlyList<string> this[string name] => _headers[name];

    public override string ToString()
    {
      return string.Join("; ", _headers.Select(h => h.Key + ": " + string.Join(", ", h.Value)));
    }
  }
}
