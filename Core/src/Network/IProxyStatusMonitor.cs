using System;

namespace Core.Network
{
  /// <summary>
  /// Watches the system proxy setting.
  /// </summary>
  public interface IProxyStatusMonitor
  {
    ProxyStatus Status { get; }
    event Action<ProxyStatus> Changed;
  }
}
