/*
 * Rewrites a resource path for the current device. Each '#' marker becomes the mobile or
 * not-mobile suffix, chosen by the device's screen layout type. Each '@' marker becomes the padded
 * suffix, or is removed when the screen has no padding. Resolve yields exactly one path.
 */
using System;
using System.Collections.Generic;

namespace BB.Layout
{
    public class MultiPathResolver : ContentSystem.Scenes.IMultiPathResolver
    {
        private readonly BB.Device.IScreenInfo _screenInfo;
        private readonly BB.Device.IDeviceInfo _deviceInfo;

        public MultiPathResolver(BB.Device.IScreenInfo screenInfo, BB.Device.IDeviceInfo deviceInfo)
        {
            _screenInfo = screenInfo;
            _deviceInfo = deviceInfo;
        }

        /// <summary>
        /// This is an iterator method, so the device and screen checks run only when the result is
        /// enumerated. For example, "hud#@" on a mobile device with padding gives
        /// "hud_mobile_padded", and without padding it gives "hud_mobile".
        /// </summary>
        public IEnumerable<string> Resolve(string path)
        {
            if (path.Contains(ResourceSuffixes.LayoutIdentifier)) {
                if(_deviceInfo.ScreenLayoutType == BB.Device.ScreenLayoutType.Mobile) {
                    path = path.Replace(ResourceSuffixes.LayoutIdentifier, ResourceSuffixes.Mobile);
                }
                else {
                    path = path.Replace(ResourceSuffixes.LayoutIdentifier, ResourceSuffixes.NotMobile);
                }
            }

            if (path.Contains(ResourceSuffixes.PaddedIdentifier)) {
                path = path.Replace(ResourceSuffixes.PaddedIdentifier, _screenInfo.IsPaddingAvailable ? ResourceSuffixes.Padded : ResourceSuffixes.NotPadded);
            }

            yield return path;
        }
    }

    public class ResourceSuffixes 
    {
        public const string LayoutIdentifier = "#";
        public const string PaddedIdentifier = "@";
        public const string Mobile = "_mobile";
        public const string NotMobile = "_notmobile";
        public const string Padded = "_padded";
        public const string NotPadded = "";
    }
}
