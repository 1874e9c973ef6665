/*
 * Detects Chrome OS once at construction from the Android device name. A name starting with
 * "cheets_" or ending with "_cheets" counts as Chrome OS. A null name counts as not Chrome OS.
 */
using System;
using Android.OS;

namespace BB.XA.Utils;

internal sealed class ChromeOsDetector : IChromeOsDetector
{
    public ChromeOsDetector()
    {
        IsChromeOs = IsChromeOsInternal();
    }

    public bool IsChromeOs { get; }

    // https://cs.android.com/search?q=cheets_&sq=&ss=android%2Fplatform%2Fsuperproject:porting/devices/cheets/x86_chromium.mk%7Cproduct:PRODUCT_NAME
    private static bool IsChromeOsInternal()
    {
        string deviceName = Build.Device;
        if (deviceName == null)
        {
            return false;
        }

        return deviceName.StartsWith("cheets_", StringComparison.Ordinal) ||
               deviceName.EndsWith("_cheets", StringComparison.Ordinal);
    }
}
