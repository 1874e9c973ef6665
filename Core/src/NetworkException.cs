using System.Net;

namespace Core
{
  /// <summary>
  /// A request failed on the way to or from the server; carries the request uri and, when a
  /// reply came, its status code.
  /// </summary>
  public class NetworkException : AppException
  {
    public NetworkException(string message, string requestUri, HttpStatusCode? statusCode = null) : base(message)
    {
      RequestUri = requestUri;
      StatusCode = statusCode;
    }

    public string RequestUri { get; }

    public HttpStatusCode? StatusCode { get; }
  }
}
