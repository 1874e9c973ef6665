/*
 * Disposable tracker started by StartTracking. Its Try method returns the last load event for a
 * placement, if one exists.
 */
using System;

namespace BB.Features.VideoAds.SdkProxy
{
	public interface IVideoAdsSdkEventsTracker : IDisposable
	{
		void StartTracking();

		bool TryGetLastLoadEvent(string placement, out VideoAdsSdkAdLoadedEventModel loadedEventModel);
	}
}
