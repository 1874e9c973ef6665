namespace Core.Network
{
  /// <summary>
  /// The system proxy; Host is null when none is set.
  /// </summary>
  public struct ProxyStatus
  {
    public ProxyStatus(string host, int port)
    {
      Host = host;
      Port = port;
    }

    public string Host { get; }
    public int Port { get; }
  }
}
