/*
 * Defines the Android application class, whose attributes set its label, icons, non-debuggable
 * mode and a Facebook SDK metadata entry. It supplies the shared startup with this platform's
 * config, then installs a custom Appboy notification factory.
 */
using System;
using Android.App;
using Android.Runtime;
using BB.Features.Bootstrap;
using Com.Appboy;
using BB.XA;

namespace BB.App.GooglePlay
{
	[Application(
		Label = "@string/app_name",
		Icon ="@mipmap/icon",
		RoundIcon = "@mipmap/icon_round",
		Debuggable = false)]
	[MetaData("com.facebook.sdk.ApplicationId", Value = "fbYOUR_FACEBOOK_APP_ID")]
	public class GooglePlayApplication : MainApplication
	{
		public GooglePlayApplication(IntPtr javaReference, JniHandleOwnership transfer)
			: base(javaReference, transfer)
		{
		}

		/// <summary>
		/// Each call returns a new config instance.
		/// </summary>
		protected override IAppConfig GetAppConfig()
		{
			return new GooglePlayAppConfig();
		}

		public override void OnCreate()
		{
			base.OnCreate();
			// This runs after base.OnCreate, so the shared startup has finished before the factory
			// is installed.
			Appboy.CustomAppboyNotificationFactory = new BB.App.Android.Appboy.AppboyNotificationFactory();
		}
	}    
}
