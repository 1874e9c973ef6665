/*
 * Builds the video ads SDK proxy for Android, passing every dependency but the activity straight
 * to the base class. The activity is kept only so that the one override can create the SDK as an
 * AndroidPamSdk bound to it.
 */
using System;
using System.Net.Http;
using Android.App;
using BB.Features.VideoAds;
using BB.Features.VideoAds.ErrorHandling;
using BB.Features.VideoAds.SdkProxy;
using Telrania.AdManagement;
using Telrania.AdManagement.Android;
using Telrania.Serialization;
using BB.Features.Communication;

namespace BB.XA.VideoAds
{
	public class AndroidVideoAdsSdkProxy : VideoAdsSdkProxyBase
	{
		private readonly Activity _activity;

		public AndroidVideoAdsSdkProxy(IVideoAdsSettings settings, GameSession gameSession, IVideoAdsInfrastructureExceptionExtractor videoAdsInfrastructureExceptionExtractor, Func<HttpClient> httpClientFactory, IDtoFormatter dtoFormatter, IVideoAdsSdkEventsProxy sdkEventsProxy, IVideoAdsSdkEventsTracker sdkEventsTracker, Activity activity)
			: base(settings, gameSession, videoAdsInfrastructureExceptionExtractor, httpClientFactory, dtoFormatter, sdkEventsProxy, sdkEventsTracker)
		{
			_activity = activity;
		}

		protected override IPamSdk CreateSdkInstance()
		{
			return new AndroidPamSdk(_activity);
		}
	}
}
