/*
 * Gives the bootstrap layer a fixed crash application id through IAppConfig.
 */
using BB.Features.Bootstrap;

namespace BB.App.GooglePlay
{
	public class GooglePlayAppConfig : IAppConfig
	{
		public string CrashApplicationId => "YOUR_CRASH_APPLICATION_ID";
	}
}
