/*
 * Base class that wires up the crash service. The constructor reads the stored reporting settings
 * and builds an HTTP client factory. Initialize then registers the reporters, hooks unobserved
 * task exceptions and starts sending stored reports in the background. Subclasses feed crashes
 * through CollectCrash or CollectError, which pass the crash service a description made of a
 * header and a truncated log.
 */
using BB.Crashes;
using BB.Crashes.Communication;
using BB.Crashes.Metadata;
using BB.App.Crashes.AppCenter;
using BB.Logging;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using BB.Utils;

namespace BB.App.Crashes
{
	public abstract class RestCrashHandler : IDisposable
	{
		private readonly Core.App.IApp _app;
		private readonly ICrashHandlerUtils _crashHandlerUtils;
		private readonly Core.Storage.IDirectory _crashReportsDirectory;
		private readonly CrashMetadataProvider _crashMetadataProvider;
		private readonly Core.Http.HttpClientFactory _httpClientFactory;
		private readonly IStoredCrashReportingSettings _crashReportingSettings;
		private readonly object _crashCollectionSyncRoot;

		/// <summary>
		/// Set once the first crash has been handed to the crash service; guarded by
		/// _crashCollectionSyncRoot.
		/// </summary>
		private bool _crashCollected;
		private bool _disposedValue = false;

		private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(RestCrashHandler), LogCategory.Core);

		protected bool HandleUnmanagedCrashes { get; }

		/// <summary>
		/// Reads the stored reporting settings once; reports are sent with the crash sender's own
		/// HTTP settings, through the system proxy where the platform supports one.
		/// </summary>
		protected RestCrashHandler(Core.App.IApp app, ICrashHandlerUtils crashHandlerUtils, Core.Storage.IDirectory crashReportsDirectory,
			CrashMetadataProvider crashMetadataProvider, Core.Network.IProxyConfigurator proxyConfigurator)
		{
			_app = app;
			_crashHandlerUtils = crashHandlerUtils;
			_crashReportsDirectory = crashReportsDirectory;
			_crashMetadataProvider = crashMetadataProvider;
			_crashReportingSettings = crashHandlerUtils.GetCrashReportingSettings();
			HandleUnmanagedCrashes = _crashReportingSettings.HandleUnmanagedCrashes;
			_crashCollectionSyncRoot = new object();

			if (proxyConfigurator.IsProxySupported)
			{
				proxyConfigurator.UseSystemProxy();
			}

			// One settings provider feeds both the handler configurator and the client factory, so
			// handlers and clients share one set of crash-sender HTTP settings.
			var httpSettingsProvider = new CrashSenderHttpSettingsProvider();
			_httpClientFactory = new Core.Http.HttpClientFactory(
				new Core.Http.HttpClientHandlerFactory(new Core.Http.HttpClientHandlerConfigurator(httpSettingsProvider)), httpSettingsProvider);
		}

		public void Initialize(string applicationId)
		{
			Log.Info("Initializing crash handling...");

			// Any setup failure is logged and swallowed, so the app keeps starting even if crash
			// handling does not.
			try
			{
				var serviceSettings = new CrashServiceSettings(
					applicationId,
					_crashReportingSettings.InstallationId,
					_crashReportingSettings.EndpointUrl,
					HandleUnmanagedCrashes,
					_crashReportingSettings.SendRetryCount,
					_crashReportsDirectory
				);

				CrashService.Current.Initialize(CreateCrashReporters(applicationId), _app, _crashMetadataProvider, serviceSettings);

				// Monitoring starts before stored reports are sent. SendCrashReports returns at
				// its first await, so Initialize does not wait for the upload.
				StartCrashMonitoring();
				SendCrashReports();

				Log.Info("Crash handling initialized");
			}
			catch (Exception e)
			{
				Log.Error("Failed to setup crash logging", e);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only an explicit Dispose releases the HTTP client factory; the finalizer path just marks
		/// the instance disposed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					_httpClientFactory.Dispose();
				}

				_disposedValue = true;
			}
		}

		protected virtual void StartCrashMonitoring()
		{
			TaskScheduler.UnobservedTaskException += OnTaskSchedulerUnobservedTaskException;
		}

		protected virtual string GetCrashDescription(ICrashHandlerUtils crashHandlerUtils) => crashHandlerUtils.GetDescription();

		protected virtual void BuildCrashDescriptionHeader(CrashDescriptionHeaderBuilder headerBuilder)
		{
			string info = BuildInfo.Info;
			headerBuilder.AppendLine(info);
		}

		/// <summary>
		/// Subclass hooks: by default no unobserved exception is ignored, and Exit only flushes the
		/// log.
		/// </summary>
		protected virtual bool IgnoreUnobservedException(Exception exception) => false;

		protected virtual bool MustExitOnUnobservedException(Exception exception) => true;

		protected virtual void Exit(Exception e)
		{
			XLog.LogManager.Default.Flush();
		}

		protected void CollectCrash(Exception exception)
		{
			// Only the first crash per handler instance is collected. The flag is set even if
			// collection failed inside CollectInternal, so any later crash is only logged as a
			// warning.
			lock (_crashCollectionSyncRoot)
			{
				if (_crashCollected)
				{
					Log.Warn("Attempting to collect multiple crashes in a single session", exception);
				}
				else
				{
					CollectInternal(exception, (ex, description) => CrashService.Current.CollectCrash(ex, description));
					_crashCollected = true;
				}
			}
		}

		protected void CollectError(Exception exception)
		{
			// Errors have no one-per-session limit and take no lock.
			CollectInternal(exception, (ex, description) => CrashService.Current.CollectError(ex, description));
		}

		private string GetCrashDescriptionHeader()
		{
			var headerBuilder = new CrashDescriptionHeaderBuilder();

			BuildCrashDescriptionHeader(headerBuilder);

			return headerBuilder.Build();
		}

		private string GetCrashDescription()
		{
			// The description is the subclass header, a blank line, then the truncated output of
			// GetCrashDescription(ICrashHandlerUtils).
			string trunkatedLog = CrashLogExceptionUtils.GetTruncatedLog(GetCrashDescription(_crashHandlerUtils));
			return GetCrashDescriptionHeader() + "\n\n" + trunkatedLog;
		}

		[Conditional("DEV_BUILD")]
		private void ProcessUnobservedTaskException(Exception e)
		{
			if (MustExitOnUnobservedException(e))
			{
				Exit(e);
			}
		}

		private void OnTaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
		{
			// Marking the exception observed first keeps the runtime's unobserved-exception policy
			// from escalating it, even when it is ignored below.
			e.SetObserved();

			if (!IgnoreUnobservedException(e.Exception))
			{
				Log.Fatal($"TaskScheduler.UnobservedTaskException. UtcNow is {DateTime.UtcNow:s}.", e.Exception);

				// Recorded as an error, not a crash, so it does not use up the single crash slot.
				CollectError(e.Exception);
			}
		}

		private void CollectInternal(Exception exception, Action<Exception, string> collectAction)
		{
			Log.Info("Collecting crash info...");

			try
			{
				// Description building and the crash service call share one try, so a failure in
				// either is logged and never escapes the crash path.
				string description = GetCrashDescription();

				collectAction(exception, description);

				Log.Info("Crash info collected");
			}
			catch (Exception e)
			{
				Log.Error("Failed to collect a crash", e);
			}
		}

		/// <summary>
		/// An async void method cannot be awaited by its caller, so every failure must be caught
		/// and logged here.
		/// </summary>
		private static async void SendCrashReports()
		{
			try
			{
				await CrashService.Current.SendReportsAsync().ConfigureAwait(false);
			}
			catch (Exception e)
			{
				Log.Error("Unable to send crash reports", e);
			}
		}

		private ICrashReporter[] CreateCrashReporters(string applicationId)
		{
			string endpointUrl = _crashReportingSettings.EndpointUrl;
			string installationId = _crashReportingSettings.InstallationId;

			// The decorators nest so that retries run inside the error handler: the retrying layer
			// repeats failed sends, and only after it gives up does the outer layer log and
			// swallow the error. Each send gets a new HttpClient from the shared factory.
			var reporter = new AppCenterCrashReporter(
				new ErrorHandlingAppCenterCrashSenderDecorator(
					new RetryingAppCenterCrashSenderDecorator(
						new AppCenterCrashSender(applicationId, installationId, endpointUrl, _httpClientFactory.Create),
						_crashReportingSettings.SendRetryCount
					)
				)
			);

			// The event stream reporter is added alongside the App Center reporter, not instead of
			// it.
			if (_crashReportingSettings.ReportToEventStream)
			{
				var streamReporter = new EventStream.EventStreamCrashReporter(EventStreaming.LateInitializeEventStreamProvider.EventStream);
				return new ICrashReporter[] { reporter, streamReporter };
			}
			else
				return new ICrashReporter[] { reporter };
		}

		/// <summary>
		/// Runs only when Dispose was not called, since Dispose suppresses finalization.
		/// </summary>
		~RestCrashHandler()
		{
			Dispose(false);
		}
	}
}
