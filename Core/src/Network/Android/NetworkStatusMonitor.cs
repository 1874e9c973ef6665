/*
 * Maps the connectivity service's active network to a NetworkStatus and caches it. The constructor
 * takes the first reading. Each Check takes a new reading; only when the Connection kind differs
 * does it store it and raise Changed through IThreadEnvironment.MarshalAsync.
 */
using System;
using Android.Content;
using Android.Net;
using Core.Threading;

namespace Core.Network
{
  /// <summary>
  /// Reads the active network from Android's connectivity service. Check reads it again and,
  /// when it changed, raises Changed on the given thread.
  /// </summary>
  public class NetworkStatusMonitor : INetworkStatusMonitor
  {
    private readonly ConnectivityManager _connectivityManager;
    private readonly IThreadEnvironment _threadEnvironment;

    public NetworkStatusMonitor(Context context, IThreadEnvironment threadEnvironment)
    {
      // If the service is unavailable, the cast yields null and ReadStatus reports None.
      _connectivityManager = (ConnectivityManager) context.GetSystemService(Context.ConnectivityService);
      _threadEnvironment = threadEnvironment;
      Status = ReadStatus();
    }

    public NetworkStatus Status { get; private set; }

    public event Action<NetworkStatus, NetworkStatus> Changed = delegate { };

    public void Check()
    {
      var previous = Status;
      var current = ReadStatus();
      // Only the connection kind is compared, so a status that differs in nothing else raises no
      // event.
      if (previous.Connection == current.Connection)
        return;
      Status = current;
      // Status is already updated when handlers run. The captured previous and current keep the
      // pair fixed even if Check runs again first.
      _threadEnvironment.MarshalAsync(() => Changed(previous, current));
    }

    private NetworkStatus ReadStatus()
    {
      var info = _connectivityManager?.ActiveNetworkInfo;
      if (info == null || !info.IsConnected)
        return new NetworkStatus(NetworkConnection.None);
      switch (info.Type)
      {
        case ConnectivityType.Wifi:
          return new NetworkStatus(NetworkConnection.Wifi);
        // Wimax counts as cellular.
        case ConnectivityType.Mobile:
        case ConnectivityType.Wimax:
          return new NetworkStatus(NetworkConnection.Cellular);
        case ConnectivityType.Ethernet:
          return new NetworkStatus(NetworkConnection.Ethernet);
        default:
          return new NetworkStatus(NetworkConnection.Other);
      }
    }
  }
}
