/*
 * Returns the Android user agent from application settings once one has been saved, so later
 * requests are answered at once. With nothing stored, the caller waits while the base provider
 * fetches a value, which is then stored and applied. With a stored value, that value is returned
 * immediately and the same fetch-store-apply path runs again in the background.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using BB.Features.Settings;
using Core.Utils;
using Monosyne.Platform;
using XLog;

namespace BB.XA
{
	public class AndroidCachedUserAgentProvider : AndroidUserAgentProvider
	{
		private static readonly Logger Log = LogManager.Default.GetLogger(nameof(AndroidCachedUserAgentProvider));

		private readonly IPlatform _platform;
		private readonly ApplicationSettings _settings;

		public AndroidCachedUserAgentProvider(Context context, IPlatform platform, ApplicationSettings settings) : base(context, platform)
		{
			_platform = platform;
			_settings = settings;
		}

		protected override Task<string> GetUserAgentInternalAsync()
		{
			if (string.IsNullOrEmpty(_settings.UserAgent.GetValueOrDefault()))
			{
				return GetAndCacheUserAgentAsync();
			}

			AsyncOps.TryOnBackgroundThread(RefreshUserAgent, CancellationToken.None);

			return Task.FromResult(_settings.UserAgent.Value);
		}

		private async void RefreshUserAgent()
		{
			var taskFactory = new TaskFactory(_platform.MainThreadEnvironment.TaskScheduler);
			try
			{
				// StartNew on the main-thread scheduler yields a task wrapping the async fetch, so
				// both awaits are needed for the catch to see the fetch's own exceptions.
				await await taskFactory.StartNew(GetAndCacheUserAgentAsync);
			}
			catch (Exception e)
			{
				Log.Warn($"Failed to get user agent, defaulting to '{GetType().Name}'", e);
			}
		}

		private async Task<string> GetAndCacheUserAgentAsync()
		{
			var userAgent = await base.GetUserAgentInternalAsync();

			_settings.UserAgent.Value = userAgent;

			SetUserAgent(userAgent);

			return userAgent;
		}
	}
}
