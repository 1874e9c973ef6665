// Stand-in for the smaller Android namespaces of Xamarin.Android (Webkit, Widget, Graphics, Telephony, Bluetooth, Provider, Preferences) on a host without a device.
using System;
using System.IO;
using Android.Content;

namespace Android.Webkit
{
    public static class WebSettings
    {
        /// <summary>The user agent a default WebView of this host would send.</summary>
        public static string GetDefaultUserAgent(Context context)
        {
            return $"Mozilla/5.0 (Linux; Android {Android.OS.Build.VERSION.Release}; {Android.OS.Build.Model}) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/120.0.0.0 Mobile Safari/537.36";
        }
    }
}

namespace Android.Widget
{
    /// <summary>Records what is set on it; there is no layout to inflate.</summary>
    public class RemoteViews : Java.Lang.Object
    {
        public RemoteViews(string packageName, int layoutId)
        {
            Package = packageName;
            LayoutId = layoutId;
        }

        public string Package { get; }
        public int LayoutId { get; }

        public void SetTextViewText(int viewId, string text)
        {
        }

        public void SetTextColor(int viewId, Android.Graphics.Color color)
        {
        }

        public void SetImageViewBitmap(int viewId, Android.Graphics.Bitmap bitmap)
        {
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public int ToArgb() => _argb;

        public static implicit operator int(Color color) => color._argb;
    }

    public class Bitmap : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly byte[] _data;

        internal Bitmap(byte[] data)
        {
            _data = data;
        }

        public int ByteCount => _data.Length;
    }

    /// <summary>Keeps the encoded image bytes; nothing is decoded to pixels without a renderer.</summary>
    public static class BitmapFactory
    {
        public static Bitmap DecodeStream(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }

            using var copy = new MemoryStream();
            stream.CopyTo(copy);
            return copy.Length == 0 ? null : new Bitmap(copy.ToArray());
        }

        /// <summary>The package ships no drawables, so every id decodes to null, as Android does for a missing one.</summary>
        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id) => null;
    }
}

namespace Android.Telephony
{
    public enum NetworkType
    {
        Unknown = 0,
        Gprs = 1,
        Edge = 2,
        Umts = 3,
        Cdma = 4,
        Evdo0 = 5,
        EvdoA = 6,
        OneXrtt = 7,
        Hsdpa = 8,
        Hsupa = 9,
        Hspa = 10,
        Iden = 11,
        EvdoB = 12,
        Lte = 13,
        Ehrpd = 14,
        Hspap = 15,
        Gsm = 16,
        TdScdma = 17,
        Iwlan = 18,
        Nr = 20
    }

    /// <summary>No SIM and no cellular network on this host.</summary>
    public class TelephonyManager : Java.Lang.Object
    {
        public string NetworkOperatorName => string.Empty;
        public NetworkType NetworkType => NetworkType.Unknown;
    }
}

namespace Android.Bluetooth
{
    public class BluetoothAdapter : Java.Lang.Object
    {
        /// <summary>This host has no Bluetooth adapter.</summary>
        public static BluetoothAdapter DefaultAdapter => null;

        public string Name => null;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The android id is derived from this machine's id; other settings are unset.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                return name == AndroidId ? MachineId() : null;
            }

            private static string MachineId()
            {
                const string path = "/etc/machine-id";
                var id = File.Exists(path) ? File.ReadAllText(path).Trim() : Environment.MachineName;
                return id.Length > 16 ? id.Substring(0, 16) : id;
            }
        }

        public static class System
        {
            public static string GetString(ContentResolver resolver, string name) => null;
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            return context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
        }
    }
}
