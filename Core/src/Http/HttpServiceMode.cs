namespace Core.Http
{
  /// <summary>
  /// How an HTTP throttler lets requests through.
  /// </summary>
  public enum HttpServiceMode
  {
    SequencialRequests
  }
}
