/*
 * Relays video ads SDK callbacks as events for failed loads, loaded ads and state changes. It also
 * exposes the listener that is handed to the SDK.
 */
using System;
using Telrania.AdManagement;

namespace BB.Features.VideoAds.SdkProxy
{
	public interface IVideoAdsSdkEventsProxy
	{
		event Action<VideoAdsSdkFailedToLoadEventModel> FailedToLoad;
		event Action<VideoAdsSdkAdLoadedEventModel> Loaded;
		event Action<VideoAdsSdkStateChangedEventModel> StateChanged;

		IAdsListener SdkEventsListener { get; }
	}
}
