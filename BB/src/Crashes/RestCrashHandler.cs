/*
 * Base class that wires crash reporting into the app. Initialize reads the endpoint and
 * installation id, configures the shared CrashService, subscribes to unobserved task exceptions
 * and starts an upload of stored reports without waiting for it. Subclasses feed exceptions in
 * through CollectCrash, which records at most one crash per instance, or CollectError, which has
 * no limit. Both paths attach a truncated description and swallow their own failures, so reporting
 * never throws into the caller. Dispose releases the HTTP client factory.
 */
using System;
using System.Threading.Tasks;
using BB.Crashes.Metadata;
using BB.Logging;
using Core.App;
using Core.Http;
using Core.Storage;
using XLog;

namespace BB.Crashes
{
	public abstract class RestCrashHandler : IDisposable
	{
		private static readonly Logger Log = LogManager.Default.GetLogger ("RestCrashHandler", LogCategory.Core);

		protected bool HandleUnmanagedCrashes { get; }
		
		private readonly IApp _app;
		private readonly ICrashHandlerUtils _crashHandlerUtils;
		private readonly IDirectory _crashReportsDirectory;
		private readonly CrashMetadataProvider _crashMetadataProvider;
		private readonly HttpClientFactory _httpClientFactory;
		/// <summary>
		/// Lock object guarding _crashCollected, so that two threads crashing at once cannot both
		/// record a crash.
		/// </summary>
		private readonly object _crashCollectionSyncRoot;

		private bool _crashCollected;
		private bool _disposedValue;

		/// <summary>
		/// Monitoring starts before stored reports are sent; any failure in these steps is logged
		/// and swallowed, leaving crash handling unconfigured while the app keeps running.
		/// </summary>
		public void Initialize (string applicationId)
		{
			Log.Info ("Initializing crash handling...");
			try {
				var endpointUrl = _crashHandlerUtils.GetReportingEndpointUrl ();
				var installationId = _crashHandlerUtils.GetInstallationId ();

				CrashService.Current.Initialize (_crashReportsDirectory, _app, _crashMetadataProvider, applicationId,
					installationId, endpointUrl, HandleUnmanagedCrashes, _httpClientFactory.Create);

				StartCrashMonitoring ();

				// Not awaited: Initialize returns before the upload finishes, and upload errors
				// are logged inside SendCrashReports rather than reaching the catch below.
				SendCrashReports ();

				Log.Info ("Crash handling initialized");
			} catch (Exception ex) {
				Log.Error ("Failed to setup crash logging", ex);
			}
		}

		public void Dispose ()
		{
			Dispose (true);
			GC.SuppressFinalize (this);
		}

		protected virtual void Dispose (bool disposing)
		{
			if (!_disposedValue) {
				// The factory is a managed object, so it is disposed only on the explicit Dispose
				// path, never from the finalizer.
				if (disposing) {
					_httpClientFactory.Dispose ();
				}

				_disposedValue = true;
			}
		}

		~RestCrashHandler ()
		{
			Dispose (false);
		}

		protected virtual void StartCrashMonitoring ()
		{
			TaskScheduler.UnobservedTaskException += OnTaskSchedulerUnobservedTaskException;
		}

		protected virtual string GetCrashDescription (ICrashHandlerUtils crashHandlerUtils)
		{
			return crashHandlerUtils.GetDescription ();
		}

		protected virtual bool IgnoreUnobservedException (Exception exception)
		{
			return false;
		}

		protected virtual void Exit (Exception e)
		{
			LogManager.Default.Flush ();
		}

		/// <summary>
		/// Only the first call per instance reaches CrashService; later calls log a warning with
		/// their exception and return. Since CollectInternal swallows its own errors, a collection
		/// that failed still counts as the one crash.
		/// </summary>
		protected void CollectCrash (Exception exception)
		{
			lock (_crashCollectionSyncRoot) {
				if (_crashCollected) {
					Log.Warn ("Attempting to collect multiple crashes in a single session", exception);
					return;
				}

				CollectInternal (exception, (ex, description) => CrashService.Current.CollectCrash (ex, description));
				_crashCollected = true;
			}
		}

		protected void CollectError (Exception exception)
		{
			CollectInternal (exception, (ex, description) => CrashService.Current.CollectError (ex, description));
		}

		private string GetCrashDescription ()
		{
			return CrashLogExceptionUtils.GetTruncatedLog (GetCrashDescription (_crashHandlerUtils));
		}

		/// <summary>
		/// Calls to this method are removed at compile time unless DEV_BUILD is defined, so in
		/// other builds it does nothing.
		/// </summary>
		[System.Diagnostics.Conditional ("DEV_BUILD")]
		private void ProcessUnobservedTaskException (Exception e)
		{
			Exit (e);
		}

		private void OnTaskSchedulerUnobservedTaskException (object sender, UnobservedTaskExceptionEventArgs e)
		{
			// Marked observed before the ignore check, so the runtime does not escalate the
			// exception even when a subclass chooses to skip reporting it.
			e.SetObserved ();

			if (!IgnoreUnobservedException (e.Exception)) {
				Log.Fatal ($"TaskScheduler.UnobservedTaskException. UtcNow is {DateTime.UtcNow:s}.", e.Exception);
				CollectError (e.Exception);
			}
		}

		private void CollectInternal (Exception exception, Action<Exception, string> collectAction)
		{
			Log.Info ("Collecting crash info...");
			try {
				var description = GetCrashDescription ();

				collectAction (exception, description);

				Log.Info ("Crash info collected");
			} catch (Exception ex) {
				Log.Error ("Failed to collect a crash", ex);
			}
		}

		/// <summary>
		/// Being async void, it cannot be awaited or caught by the caller, so every exception has
		/// to be handled here.
		/// </summary>
		private static async void SendCrashReports ()
		{
			try {
				await CrashService.Current.SendReportsAsync ().ConfigureAwait (false);
			} catch (Exception ex) {
				Log.Error ("Unable to send crash reports", ex);
			}
		}
	}
}
