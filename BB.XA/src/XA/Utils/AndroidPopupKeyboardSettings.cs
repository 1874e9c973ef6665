/*
 * Turns on Enter-key handling for the popup keyboard only on Chrome OS, and fixes the choice at
 * construction.
 */
using BB.Features.Utils;

namespace BB.XA.Utils
{
	public class AndroidPopupKeyboardSettings : IPopupKeyboardSettings
	{
		public AndroidPopupKeyboardSettings(IChromeOsDetector chromeOsDetector)
		{
			HandleEnterKey = chromeOsDetector.IsChromeOs;
		}

		public bool HandleEnterKey { get; }
	}
}
