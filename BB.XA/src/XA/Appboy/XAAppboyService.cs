/*
 * Configures the Appboy SDK for the activity's application and registers its lifecycle listener
 * when the service is built. Any failure is reported through the error handler instead of being
 * thrown. Later user setup switches the SDK's current user.
 */
using BB.Environment;
using BB.Features.Appboy;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using Com.Appboy;
using Com.Appboy.Support;

namespace BB.XA.Appboy
{
	public class XAAppboyService : AppboyServiceBase
	{
		private readonly Android.App.Activity _activity;

		public XAAppboyService(Android.App.Activity activity, IAppboyConfig appbyConfig, IErrorHandler errorHandler)
			: base(errorHandler)
		{
			_activity = activity;
			try
			{
				Com.Appboy.Appboy.Configure(activity.Application, appbyConfig.AppboyConfig);
				activity.Application.RegisterActivityLifecycleCallbacks(new AppboyLifecycleCallbackListener());
			}
			catch (System.Exception exception)
			{
				errorHandler.Handle(new ReportableError(100102,
					"Failed to initialize", exception));
			}
		}

		protected override void SetupUserDataInternal(AppboyInfo appboyInfo)
		{
			// Gets the SDK instance from the stored activity on each call and switches it to the
			// user in the given info.
			Com.Appboy.Appboy.GetInstance(_activity).ChangeUser(appboyInfo.User);
		}

		[System.Diagnostics.Conditional("DEV_BUILD")]
		static void OnApplicationCreateIntrnal()
		{
			AppboyLogger.LogLevel = 0;
		}
	}
}
