using System.Collections.Generic;
using Android.App;
using Facebook.Common;
using Facebook.XA.Extensions;
using Xamarin.Facebook.AppEvents;

namespace Facebook.XA
{
	/// <summary>
	/// Sends app events through the SDK's events logger; parameters go as string extras.
	/// </summary>
	public class AndroidAppEvents : IAppEvents
	{
		private readonly Activity _activity;
		private AppEventsLogger _logger;

		public AndroidAppEvents(Activity activity)
		{
			_activity = activity;
			_logger = AppEventsLogger.NewLogger(activity);
		}

		public void LogEvent(string name, IReadOnlyDictionary<string, string> parameters = null)
		{
			_logger.LogEvent(name, parameters?.ToBundle());
		}

		public void LogEvent(string name, double valueToSum, IReadOnlyDictionary<string, string> parameters = null)
		{
			_logger.LogEvent(name, valueToSum, parameters?.ToBundle());
		}

		/// <summary>
		/// Called after a login with the session's token: events logged before it are flushed, and
		/// a new logger picks up the current session.
		/// </summary>
		public void UpdateLogger(string token)
		{
			_logger.Flush();
			_logger = AppEventsLogger.NewLogger(_activity);
		}
	}
}
