using System;

namespace Core.Network
{
  /// <summary>
  /// Watches the network; Changed gets the previous and the new status. Check reads the status
  /// again now.
  /// </summary>
  public interface INetworkStatusMonitor
  {
    NetworkStatus Status { get; }
    event Action<NetworkStatus, NetworkStatus> Changed;
    void Check();
  }
}
