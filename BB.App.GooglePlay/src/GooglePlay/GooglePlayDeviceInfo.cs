/*
 * Reports this build's client details: a fixed client version, the assembly's revision, "android"
 * platform names, and config prefixes with "Google" ahead of the base ones.
 */
using System.Linq;
using System.Reflection;
using Android.App;
using BB.XA;

namespace BB.App.GooglePlay
{
    public class GooglePlayDeviceInfo : AndroidDeviceInfo
    {
        const string VersionForClient = "4.66.1";

        public GooglePlayDeviceInfo(Activity activity)
            : base(activity)
        {
            Revision = typeof(GooglePlayDeviceInfo).GetTypeInfo().Assembly.GetName().Version.Revision;
        }

        public override string ClientVersion => VersionForClient;

        public override int Revision { get; }

        public override string ServerPlatformName => "android";

        public override string ClientDeviceType => "android";

        /// <summary>
        /// A new array is built on each read, so base prefixes {"X"} give {"Google","X"}.
        /// </summary>
        public override string[] PlatformConfigPrefixes => new[] {"Google"}.Concat(base.PlatformConfigPrefixes).ToArray();

        public override string VendorType => "Google";
    }
}
