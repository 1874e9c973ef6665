namespace Core.Network
{
  /// <summary>
  /// Kind of the active network connection.
  /// </summary>
  public enum NetworkConnection
  {
    None,
    Wifi,
    Cellular,
    Ethernet,
    Other
  }

  /// <summary>
  /// State of the network as last seen by an INetworkStatusMonitor.
  /// </summary>
  public struct NetworkStatus
  {
    public NetworkStatus(NetworkConnection connection)
    {
      Connection = connection;
    }

    public NetworkConnection Connection { get; }

    public bool IsConnected => Connection != NetworkConnection.None;

    public override string ToString()
    {
      return Connection.ToString();
    }
  }
}
