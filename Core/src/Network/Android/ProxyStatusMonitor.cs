using System;
using Android.Content;
using Core.Threading;
using Java.Lang;

namespace Core.Network
{
  /// <summary>
  /// Reads the system proxy (the http.proxyHost and http.proxyPort properties) and reads it again
  /// whenever the network changes, raising Changed on the given thread when it differs.
  /// </summary>
  public class ProxyStatusMonitor : IProxyStatusMonitor
  {
    private readonly IThreadEnvironment _threadEnvironment;

    public ProxyStatusMonitor(Context context, IThreadEnvironment threadEnvironment, INetworkStatusMonitor networkStatusMonitor)
    {
      _threadEnvironment = threadEnvironment;
      Status = ReadStatus();
      networkStatusMonitor.Changed += OnNetworkChanged;
    }

    public ProxyStatus Status { get; private set; }

    public event Action<ProxyStatus> Changed = delegate { };

    private void OnNetworkChanged(NetworkStatus previous, NetworkStatus current)
    {
      var status = ReadStatus();
      if (status.Host == Status.Host && status.Port == Status.Port)
        return;
      Status = status;
      _threadEnvironment.MarshalAsync(() => Changed(status));
    }

    private static ProxyStatus ReadStatus()
    {
      var host = JavaSystem.GetProperty("http.proxyHost");
      if (string.IsNullOrEmpty(host))
        return new ProxyStatus(null, 0);
      int.TryParse(JavaSystem.GetProperty("http.proxyPort"), out var port);
      return new ProxyStatus(host, port);
    }
  }
}
