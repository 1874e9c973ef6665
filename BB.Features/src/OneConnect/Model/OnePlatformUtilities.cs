/*
 * Turns the device's ClientDeviceType string into a OnePlatformTypes value, then into a display
 * name.
 */
using System.Collections.Generic;
using BB.Device;

namespace BB.Features.OneConnect.Model
{
	public class OnePlatformUtilities
	{
		public static string GetOnePlatformTypeName(IDeviceInfo deviceInfo)
			=> PlatformNameMap.TryGetValue(GetOnePlatformType(deviceInfo), out var type) ? type : null;

		public static OnePlatformTypes GetOnePlatformType(IDeviceInfo deviceInfo)
		{
			// Matching is exact and case-sensitive: "Android" or a null type falls to default and
			// gives Undefined.
			switch (deviceInfo.ClientDeviceType)
			{
				case "android" : return OnePlatformTypes.Google;
				case "ipad" or "iphone" : return OnePlatformTypes.Apple;
				case "desktop" : return OnePlatformTypes.Windows8;
				// "windows" and "windowsmobile" both map to Windows10, while "desktop" maps to
				// Windows8.
				case "windows" : return OnePlatformTypes.Windows10;
				case "windowsmobile" : return OnePlatformTypes.Windows10;
				case "kindle" : return OnePlatformTypes.Amazon;
				case "pras" : return OnePlatformTypes.PRAS;
				default: return OnePlatformTypes.Undefined;
			}
		}

		private static readonly Dictionary<OnePlatformTypes, string> PlatformNameMap = new ()
		{
			[OnePlatformTypes.Google]   = "Google",
			[OnePlatformTypes.Apple]    = "Apple",
			[OnePlatformTypes.Windows10] = "Windows 10",
			[OnePlatformTypes.Windows8] = "Windows 8",
			[OnePlatformTypes.Amazon]   = "Amazon",
			[OnePlatformTypes.PRAS]     = "PRAS",
			[OnePlatformTypes.Undefined] = string.Empty,
		};
	}
}
