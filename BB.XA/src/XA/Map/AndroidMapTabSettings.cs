/*
 * Turns on the map tab setting only when the detector reports ChromeOS, the same condition the
 * scroll setting uses.
 */
using System;
using BB.App.Map;
using BB.XA.Utils;

namespace BB.XA.Map
{
    internal class AndroidMapTabSettings : IMapTabSettings
    {
        private readonly IChromeOsDetector _chromeOsDetector;

        public AndroidMapTabSettings(IChromeOsDetector chromeOsDetector)
        {
            _chromeOsDetector = chromeOsDetector;
        }

        /// <summary>
        /// See BB-54078 (MapLocationMenu: scroll with the arrow keys)
        /// </summary>
        public Boolean TabEnabled => _chromeOsDetector.IsChromeOs;
    }
}
