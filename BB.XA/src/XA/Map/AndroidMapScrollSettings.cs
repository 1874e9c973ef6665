/*
 * Turns on arrow-key map scrolling only when the injected detector reports ChromeOS. Preserve
 * keeps every member from being removed by the Xamarin linker.
 */
using System;
using Android.Runtime;
using BB.App.Map;
using BB.XA.Utils;

namespace BB.XA.Map
{
    [Preserve(AllMembers = true)]
    internal sealed class AndroidMapScrollSettings : IMapScrollSettings
    {
        private readonly IChromeOsDetector _chromeOsDetector;

        public AndroidMapScrollSettings(IChromeOsDetector chromeOsDetector)
        {
            _chromeOsDetector = chromeOsDetector;
        }

        /// <summary>
        /// See BB-54078 (MapLocationMenu: scroll with the arrow keys)
        /// </summary>
        public Boolean ScrollWithArrowKeysEnabled => _chromeOsDetector.IsChromeOs;
    }
}
