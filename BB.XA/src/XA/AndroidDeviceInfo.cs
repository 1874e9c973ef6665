/*
 * Base device description that gathers identifiers, OS, memory, storage, display and network
 * details from Android APIs; subclasses supply the version, revision and platform names. Most
 * properties query the system every time they are read. Total memory is read once, lazily, from
 * /proc/meminfo, and the carrier name is kept once it is non-empty. Several getters fall back when
 * a lookup fails: the Bluetooth name falls back to settings keys, 64-bit block counts to 32-bit
 * ones, and a failed memory read to 0.
 */
using System;
using System.Linq;
using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Telephony;
using Android.Util;
using Android.Net.Wifi;
using Java.IO;
using Java.Lang;
using Java.Util;
using BB.Device;
using Environment = System.Environment;
using Object = Java.Lang.Object;
using String = System.String;
using StringComparer = System.StringComparer;

namespace BB.XA
{
    public abstract class AndroidDeviceInfo : IDeviceInfo
    {
        protected static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger("AndroidDeviceInfo");

        /// <summary>
        /// Models listed here are always classed as Mobile, whatever their screen size. They are
        /// compared with Build.Model ordinally, so case must match exactly.
        /// </summary>
        private readonly string[] _mobileDeviceLayouts = new string[]
                                                             {
                                                                 "moto g(7)", 
                                                                 "moto g(7) plus", 
                                                                 "moto g power", 
                                                                 "moto g power (XT2041DL)", 
                                                                 "moto g stylus",
                                                                 "U705AA",
                                                                 "U705AC"
                                                             };

        private readonly PackageInfo _packageInfo;
        /// <summary>
        /// Lazy means /proc/meminfo is read at most once, on the first TotalMemory access, and the
        /// result is reused after that.
        /// </summary>
        private readonly Lazy<long> _totalMemory;
        private readonly Activity _activity;

        /// <summary>
        /// Cache for Carrier. It stays null until a non-empty operator name is read.
        /// </summary>
        private string _carrier;

        protected AndroidDeviceInfo(Activity activity)
        {
            _activity = activity;
            _packageInfo = _activity.PackageManager.GetPackageInfo(_activity.PackageName, PackageInfoFlags.MetaData);
            _totalMemory = new Lazy<long>(GetTotalMemory);
        }

        public abstract string ClientVersion { get; }

        public abstract int Revision { get; }

        public abstract string ServerPlatformName { get; }

        public abstract string ClientDeviceType { get; }

        public abstract string VendorType { get; }

        public string DeviceUniqueIdentifier => Settings.Secure.GetString(this._activity.ContentResolver, Settings.Secure.AndroidId);

        public string OsName => "Android";

        public string LegacyOsName => JavaSystem.GetProperty("os.name") + " " + JavaSystem.GetProperty("os.version");

        public string DeviceName => $"{Build.Brand} {Build.Model}";

        public string AssignedDeviceName
        {
            get
            {
                // Tries the Bluetooth adapter name first; any exception, including a missing
                // adapter, is swallowed. It then tries the "device_name" and "bluetooth_name"
                // system settings in that order, and returns null or empty if none gives a value.
                string deviceName = null;
                try
                {
                    BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter;
                    deviceName = adapter.Name;
                }
                catch
                {
                }

                if (String.IsNullOrEmpty(deviceName))
                {
                    deviceName = Settings.System.GetString(this._activity.ContentResolver, "device_name");
                }

                if (String.IsNullOrEmpty(deviceName))
                {
                    deviceName = Settings.System.GetString(this._activity.ContentResolver, "bluetooth_name");
                }

                return deviceName;
            }
        }

        public string IxtalorRuntimeName
        {
            get { return "mono"; }
        }

        public string OsVersion => Build.VERSION.Release;

        public long TotalMemory => this._totalMemory.Value;

        public long MemoryUsage => AndroidDeviceUtils.MemoryUsage;

        public long AvailableFreeSpace => TotalInternalMemorySize();

        public double TimeZoneOffset {
            get {
                Java.Util.TimeZone tz = Java.Util.TimeZone.Default;
                // The offset is in milliseconds for the current instant, so daylight saving is
                // included. Dividing by 3,600,000 gives hours: 19,800,000 ms gives 5.5. A missing
                // default zone gives 0.
                return tz is null ? 0 : (tz.GetOffset(new Date().Time) / 3600000.0f);
            }
        }
        
        public string ApplicationType => "native";

        public ResourceFormat ResourceFormat => ResourceFormat.Pvr;

        public ScreenLayoutType ScreenLayoutType
        {
            get
            {
                // Listed models skip the size measurement below.
                if (_mobileDeviceLayouts.Contains(Build.Model, StringComparer.Ordinal))
                {
                    return ScreenLayoutType.Mobile;
                }

                var dm = new DisplayMetrics();
                _activity.WindowManager.DefaultDisplay.GetMetrics(dm);
                // The shorter side in pixels divided by its dpi gives that side in inches. For
                // example, 1080 px at 400 dpi gives 2.7, so Mobile; 1600 px at 320 dpi gives 5.0,
                // so Desktop.
                float screenSize = dm.WidthPixels > dm.HeightPixels ? dm.HeightPixels / dm.Ydpi : dm.WidthPixels / dm.Xdpi;
                dm.Dispose();

                return screenSize < 3.1f ? ScreenLayoutType.Mobile : ScreenLayoutType.Desktop;
            }
        }

        public float DisplayXDpi
        {
            get
            {
                // The using block disposes the metrics object once the value has been read.
                using (var metrics = new DisplayMetrics())
                {
                    _activity.WindowManager.DefaultDisplay.GetMetrics(metrics);
                    return metrics.Xdpi;
                }
            }
        }

        public float DisplayYDpi
        {
            get
            {
                using (var metrics = new DisplayMetrics())
                {
                    _activity.WindowManager.DefaultDisplay.GetMetrics(metrics);
                    return metrics.Ydpi;
                }
            }
        }

        public virtual string[] PlatformConfigPrefixes => new[] { "Android" };

        public string GetMacAddress()
        {
            string macAddress = "02:00:00:00:00:00";
			// The literal is kept only when Wi-Fi info reports a null address; any non-null
			// reported value is returned as is.
			macAddress = WifiManager.FromContext(_activity).ConnectionInfo.MacAddress ?? macAddress;
            return macAddress;
        }

        /// <summary>
        /// Returns free blocks times block size on the data directory's file system, which is the
        /// available space rather than the total size.
        /// </summary>
        private static long TotalInternalMemorySize()
        {
            using (var stat = new StatFs(Android.OS.Environment.DataDirectory.Path))
            {
                try
                {
                    return stat.AvailableBlocksLong*stat.BlockSizeLong;
                }
                catch
                {
                    // The fallback uses the 32-bit getters and casts to long before multiplying,
                    // so large values do not overflow int. For example, 1,000,000 blocks × 4096
                    // gives 4,096,000,000.
                    return (long) stat.AvailableBlocks*stat.BlockSize;
                }
            }
        }

        /// <summary>
        /// Reads the first line of /proc/meminfo, keeps only its digits, and multiplies by 1024 to
        /// turn kB into bytes. For example, "MemTotal: 3844812 kB" gives 3,937,087,488. Any failure
        /// returns 0.
        /// </summary>
        private long GetTotalMemory()
        {
            try
            {
                using (var reader = new RandomAccessFile("/proc/meminfo", "r"))
                {
                    var sTotalMem = new String(reader.ReadLine().Where(char.IsDigit).ToArray());
                    return long.Parse(sTotalMem) * 1024;
                }
            }
            catch
            {
                return 0;
            }
        }

        public string Carrier
        {
            get
            {
                // The operator name is queried again while the cache is null or empty. A
                // SecurityException is logged and leaves the cache unchanged.
                if (String.IsNullOrEmpty(this._carrier))
                {
                    var telephonyService = _activity.GetSystemService(Context.TelephonyService) as TelephonyManager;
                    if (telephonyService != null)
                    {
                        try
                        {
                            this._carrier = telephonyService.NetworkOperatorName;
                        }
                        catch (SecurityException ex)
                        {
                            Log.Warn("Could not get network operator name, access denied", ex);
                        }
                    }
                }

                return this._carrier;
            }
        }

        public string SystemArchitecture
        {
            get
            {
                if (Build.SupportedAbis != null)
                {
                    // The first ABI in the list is the device's preferred one. "unknown" is
                    // returned only when the list is null.
                    return Build.SupportedAbis.First();
                }

                return "unknown";
            }
        }
    }
}
