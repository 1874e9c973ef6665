/*
 * Reports the current network connection as a short string: not_connected, a cellular generation
 * such as 3G, a ConnectivityType name, or undefined. The value is cached in one field, computed
 * lazily by GetNetworkType and recomputed on every change event from the network status monitor.
 * The constructor subscribes to that monitor and Dispose unsubscribes from it. System services are
 * looked up through the activity passed in.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Telephony;
using BB.Features.Network;
using Core.Network;

namespace BB.XA.Network
{
    public class AndroidNetworkConnectionTypeProvider : INetworkConnectionTypeProvider, IDisposable
    {
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(AndroidNetworkConnectionTypeProvider));

        private readonly INetworkStatusMonitor _networkStatusMonitor;
        private readonly Activity _activity;

        /// <summary>
        /// Connection types whose names are reported as they are.
        /// </summary>
        private static ConnectivityType[] _supportedNetworkTypes =
            Enum.GetValues(typeof(ConnectivityType)).Cast<ConnectivityType>().ToArray();

        private string _networkType;
        private ConnectivityManager _connectivityManager;

        public AndroidNetworkConnectionTypeProvider(INetworkStatusMonitor networkStatusMonitor, Activity activity)
        {
            _networkStatusMonitor = networkStatusMonitor;
            _activity = activity;

            _networkStatusMonitor.Changed += OnNetworkStatusChanged;
        }

        public string GetNetworkType()
        {
            // A null or empty cache triggers a refresh, so if a refresh left the value null the
            // next call tries again.
            if (string.IsNullOrEmpty(_networkType))
            {
                UpdateNetworkType();
            }
            return _networkType;
        }

        public void Dispose()
        {
            _networkStatusMonitor.Changed -= OnNetworkStatusChanged;
        }

        private void UpdateNetworkType()
        {
            try
            {
                var netInfo = this.ConnectivityManager.ActiveNetworkInfo;
                if (netInfo == null || !netInfo.IsConnectedOrConnecting)
                {
                    _networkType = "not_connected";
                }
                else
                {
                    var type = netInfo.Type;
                    // Mobile connections are reported by radio generation from TelephonyManager
                    // rather than by the ConnectivityType name.
                    if (type == ConnectivityType.Mobile)
                    {
                        var telephonyManager = _activity.GetSystemService(Context.TelephonyService) as TelephonyManager;
                        // If the telephony service is unavailable the cached value is left as it
                        // was, possibly still null.
                        if (telephonyManager != null)
                        {
                            _networkType = ToHumanCellularType(telephonyManager.NetworkType);
                        }
                    }
                    else if (_supportedNetworkTypes.Contains(type))
                    {
                        // The array holds every defined ConnectivityType, so any named type other
                        // than Mobile is reported by its enum name, e.g. Wifi; only a numeric type
                        // outside the enum reaches the undefined branch.
                        _networkType = type.ToString();
                    }
                    else
                    {
                        _networkType = "undefined";
                    }
                }
                Log.Info($"NetworkType set to ({_networkType})");
            }
            catch (Exception exc)
            {
                // Any failure, including one from the system service calls, is logged and reported
                // as undefined rather than thrown to the caller.
                Log.Warn("Exception while getting network type", exc);
                _networkType = "undefined";
            }
        }

        private void OnNetworkStatusChanged(NetworkStatus oldStatus, NetworkStatus newStatus)
        {
            UpdateNetworkType();
        }

        /// <summary>
        /// Groups telephony radio types into generations, e.g. Hspa gives 3G and Lte or Iwlan gives
        /// 4G; any type not listed gives undefined.
        /// </summary>
        private static string ToHumanCellularType(NetworkType networkType)
        {
            switch (networkType)
            {
                case NetworkType.Gprs:
                case NetworkType.Edge:
                case NetworkType.Cdma:
                case NetworkType.OneXrtt:
                case NetworkType.Iden:
                case NetworkType.Gsm:
                    return "2G";

                case NetworkType.Umts:
                case NetworkType.Evdo0:
                case NetworkType.EvdoA:
                case NetworkType.Hsdpa:
                case NetworkType.Hsupa:
                case NetworkType.Hspa:
                case NetworkType.EvdoB:
                case NetworkType.Ehrpd:
                case NetworkType.Hspap:
                case NetworkType.TdScdma:
                    return "3G";

                case NetworkType.Lte:
                case NetworkType.Iwlan:
                    return "4G";

                default:
                    return "undefined";
            }
        }

        private ConnectivityManager ConnectivityManager
        {
            get
            {
                // Fetched again when the cached manager's Java handle is zero, as happens once its
                // Java peer has been disposed.
                if (_connectivityManager == null || _connectivityManager.Handle == IntPtr.Zero)
                {
                    _connectivityManager = (ConnectivityManager)_activity.GetSystemService(Context.ConnectivityService);
                }
                return _connectivityManager;
            }
        }
    }
}
