/*
 * Extends the shared Facebook settings with Android-only options: share dialog modes for plain and
 * Open Graph posts and the login behavior. All common options are passed unchanged to the base
 * constructor.
 */
using System;
using Facebook.Common;

namespace Facebook.XA
{
	public class AndroidFacebookSettings : FacebookSettings
	{
		/// <summary>
		/// Set once in the constructor. When omitted, both dialog modes default to Automatic and
		/// login defaults to NATIVE_WITH_FALLBACK.
		/// </summary>
		public readonly Enumerations.ShareDialogMode PostDialogBehavior;
		public readonly Enumerations.ShareDialogMode PostOgDialogBehavior;
		public readonly Enumerations.AndroidLoginBehavior LoginBehavior;

		public AndroidFacebookSettings(
			string appId, 
			string appNamespace, 
			string apiVersion, 
			TimeSpan timeout, 
			int friendsLimit, 
			DataProcessingOptions dataProcessingOptions, 
			string clientToken,
			bool enforceSessionChecking = true,
			Enumerations.ShareDialogMode postDialogBehavior = Enumerations.ShareDialogMode.Automatic,
			Enumerations.ShareDialogMode postOgDialogBehavior = Enumerations.ShareDialogMode.Automatic,
			Enumerations.AndroidLoginBehavior loginBehavior = Enumerations.AndroidLoginBehavior.NATIVE_WITH_FALLBACK)
			: base(appId, appNamespace, apiVersion, timeout, friendsLimit, dataProcessingOptions, clientToken, enforceSessionChecking)
		{
			PostDialogBehavior = postDialogBehavior;
			PostOgDialogBehavior = postOgDialogBehavior;
			LoginBehavior = loginBehavior;
		}
	}
}
