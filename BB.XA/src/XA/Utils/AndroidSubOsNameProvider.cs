/*
 * Reports "chromeos" as the sub-OS name on Chrome OS; on any other device the name stays null.
 */
using BB.Features.Utils;

namespace BB.XA.Utils;

internal sealed class AndroidSubOsNameProvider : ISubOsNameProvider
{
	public AndroidSubOsNameProvider(IChromeOsDetector chromeOsDetector)
	{
		if (chromeOsDetector.IsChromeOs)
		{
			SubOsName = "chromeos";
		}
	}

	public string SubOsName { get; }
}
