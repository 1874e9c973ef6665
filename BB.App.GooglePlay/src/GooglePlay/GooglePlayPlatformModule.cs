/*
 * Extends the Android platform module with Google Play composition modules. The single initial
 * module is built from the activity's application context. The additional modules follow in order:
 * payments, Appboy, and session storage.
 */
using System.Collections.Generic;
using BB.App.Android.Appboy;
using BB.App.GooglePlay.Composition;
using BB.Features.Bootstrap;
using BB.Features.Composition.Infra;
using BB.Features.SessionStorage.Composition;
using BB.XA;
using BB.XA.Composition;
using OneConnect.Session;

namespace BB.App.GooglePlay
{
	public class GooglePlayPlatformModule : AndroidPlatformModule
	{
		/// <summary>
		/// The activity is kept so GetInitialModules can reach its application context.
		/// </summary>
		readonly MainActivity _activity;

		public GooglePlayPlatformModule(MainActivity activity, EarlyBootstrapper earlyBootstrapper)
			: base(activity, earlyBootstrapper)
		{
			_activity = activity;
		}

		protected override IEnumerable<ICompositionModule> GetAdditionalModules()
		{
			yield return new GooglePlayPaymentsModule();
			yield return new AndroidAppboyModule();
			// OneSession values are stored under the name "OneConnectSessions".
			yield return new SessionStorageModule<OneSession>("OneConnectSessions");
		}

		protected override IEnumerable<ICompositionModule> GetInitialModules()
		{
			yield return new GooglePlayModule(_activity.ApplicationContext);
		}
	}
}
