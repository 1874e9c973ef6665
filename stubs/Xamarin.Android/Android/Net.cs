// Stand-in for Android.Net and Android.Net.Wifi of Xamarin.Android: Uri parsing, and a host connected by ethernet (this machine's network).
using System;

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        /// <summary>The scheme is the part before the first ':' when that comes before any '/', '?' or '#'; otherwise null.</summary>
        public string Scheme
        {
            get
            {
                var colon = _text.IndexOf(':');
                var stop = _text.IndexOfAny(new[] { '/', '?', '#' });
                return colon > 0 && (stop < 0 || colon < stop) ? _text.Substring(0, colon) : null;
            }
        }

        public string Host => System.Uri.TryCreate(_text, UriKind.Absolute, out var uri) ? uri.Host : null;

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public override string ToString() => _text;
    }

    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
        Wimax = 6,
        Bluetooth = 7,
        Dummy = 8,
        Ethernet = 9,
        Vpn = 17
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public ConnectivityType Type { get; internal set; }
        public bool IsConnected { get; internal set; }
        public bool IsConnectedOrConnecting => IsConnected;
    }

    /// <summary>The host's network: this machine's, an ethernet connection.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => new NetworkInfo { Type = ConnectivityType.Ethernet, IsConnected = true };
    }
}

namespace Android.Net.Wifi
{
    public class WifiInfo : Java.Lang.Object
    {
        /// <summary>Android's placeholder address, reported when the real one is hidden.</summary>
        public string MacAddress => "02:00:00:00:00:00";
    }

    public class WifiManager : Java.Lang.Object
    {
        public static WifiManager FromContext(Android.Content.Context context) => (WifiManager)context.GetSystemService(Android.Content.Context.WifiService);

        public WifiInfo ConnectionInfo { get; } = new WifiInfo();
    }
}
