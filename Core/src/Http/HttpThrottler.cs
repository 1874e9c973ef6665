namespace Core.Http
{
  /// <summary>
  /// Limits how many HTTP requests run at once, in the given mode.
  /// </summary>
  public class HttpThrottler
  {
    public HttpThrottler(HttpServiceMode mode, int maxConcurrentRequests)
    {
      Mode = mode;
      MaxConcurrentRequests = maxConcurrentRequests;
    }

    public HttpServiceMode Mode { get; }

    public int MaxConcurrentRequests { get; }
  }
}
