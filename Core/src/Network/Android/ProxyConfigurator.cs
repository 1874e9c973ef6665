using System.Net;
using System.Net.Http;

namespace Core.Network
{
  /// <summary>
  /// Points the default proxy of the app's HttpClients at the system proxy, and keeps it there
  /// as the proxy changes.
  /// </summary>
  public class ProxyConfigurator : IProxyConfigurator
  {
    private readonly IProxyStatusMonitor _proxyStatusMonitor;
    private bool _used;

    public ProxyConfigurator(IProxyStatusMonitor proxyStatusMonitor)
    {
      _proxyStatusMonitor = proxyStatusMonitor;
    }

    public bool IsProxySupported => true;

    public void UseSystemProxy()
    {
      if (_used)
        return;
      _used = true;
      Apply(_proxyStatusMonitor.Status);
      _proxyStatusMonitor.Changed += Apply;
    }

    private static void Apply(ProxyStatus status)
    {
      HttpClient.DefaultProxy = string.IsNullOrEmpty(status.Host)
        ? new WebProxy()
        : new WebProxy(status.Host, status.Port);
    }
  }
}
