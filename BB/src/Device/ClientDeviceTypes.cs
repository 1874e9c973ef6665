/*
 * Lowercase string identifiers for client device families. Because they are const, their values
 * are compiled into each caller.
 */
namespace BB.Device
{
    public class ClientDeviceTypes
    {
        public const string Android = "android";
        public const string IPad = "ipad";
        public const string IPhone = "iphone";
        public const string Desktop = "desktop";
        public const string Windows = "windows";
        public const string WindowsMobile = "windowsmobile";
        public const string Kindle = "kindle";
        public const string Pras = "pras";

    }
}
