/*
 * Disposable reporter that starts reporting SDK preloading events when StartReportingSdkEvents is
 * called.
 */
using System;

namespace BB.Features.VideoAds.SdkProxy
{
	interface IVideoAdsSdkPreloadingEventsReporter : IDisposable
	{
		void StartReportingSdkEvents();
	}
}
