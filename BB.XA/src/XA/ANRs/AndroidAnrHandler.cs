/*
 * Handles ANR (app not responding) detection on Android. When the stored settings enable it, it
 * starts a watchdog thread and saves each detected ANR to disk. It also reports ANRs saved in
 * earlier sessions to the event stream and deletes each one once sent. The watchdog's
 * AppNotResponding event can attach the tail of the in-memory client log before the report is
 * written. The app's Stopped event unhooks both handlers and disposes the watchdog. Nothing starts
 * until Initialize is called.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Android.OS;
using BB.App;
using BB.App.EventStreaming;
using BB.Features.ANRs;
using BB.Features.ANRs.Settings;
using BB.Features.Bootstrap;
using BB.MonosyneExt;
using BB.Utils;
using Core.Storage;
using EventStream;
using XLog;
using XLog.NET.Targets;
using Debug = Android.OS.Debug;

namespace BB.XA.ANRs
{
    internal class AndroidAnrHandler
    {
        private readonly Logger _logger = LogManager.Default.GetLogger("AndroidAnrHandler", Logging.LogCategory.Core);
        private readonly IBingoApp _bingoApp;
        private readonly EventStreamAnrReporter _anrReporter;
        private readonly AndroidAnrStorage _anrStorage;
        private readonly IStoredAnrReportingSettings _settings;
        /// <summary>
        /// Created in StartAnrMonitoring; stays null if monitoring is disabled or its start throws
        /// before assignment.
        /// </summary>
        private AndroidAnrWatchDog _anrWatchDogThread;

        public AndroidAnrHandler(IBingoApp bingoApp, IDirectory anrReportsDirectory, IDirectory gameSettingsDirectory)
        {
            _bingoApp = bingoApp;
            _anrStorage = new AndroidAnrStorage(anrReportsDirectory);
            // Settings are loaded once here, so the enabled flag and limits are fixed for this
            // instance.
            _settings = AnrReportingSettingsUtils.GetAnrReportingSettings(gameSettingsDirectory);
            var appEnv = $"{Build.Manufacturer} {Build.Model}";
            // The environment string is manufacturer and model joined by one space.
            _anrReporter = new EventStreamAnrReporter(LateInitializeEventStreamProvider.EventStream, appEnv);
        }

        public void Initialize()
        {
            // When disabled, no watchdog runs, and reports from earlier sessions stay on disk
            // unsent.
            if (!_settings.IsEnabled) return;
            InitializeAnrCheats();
            StartAnrMonitoring();
            // Sending may run on a background thread while the watchdog is already writing new
            // reports.
            RunAnrReportsSending();
        }

        /// <summary>
        /// Runs on the watchdog thread. Catching here keeps one failed save from reaching the
        /// watchdog's Run, which would end monitoring.
        /// </summary>
        private void OnAppNotResponding(AndroidAnrModel anr)
        {
            try
            {
                Stopwatch stopwatch = Stopwatch.StartNew();
                // Logs are attached before writing so they are saved inside the report file.
                AttachClientLogsIfNecessary(anr);
                _anrStorage.Write(anr);
                FlushClientLogsIfNecessary();
                stopwatch.Stop();
                _logger.Info($"Elapsed {stopwatch.Elapsed.TotalMilliseconds:F3} ms for writing anr reports.");
            }
            catch (Exception e)
            {
                _logger.Error("Error during saving ANR report.", e);
            }
        }

        private void StopThread()
        {
            _logger.Info("Stop ANR monitoring.");
            
            // Unsubscribing itself means a repeated Stopped event does not reach this handler
            // again.
            _bingoApp.Stopped -= StopThread;
            _anrWatchDogThread.AppNotResponding -= OnAppNotResponding;
            // The watchdog's Dispose sets its disposed flag, so its loop exits at the next cycle
            // check, after the current sleep.
            _anrWatchDogThread.DisposeIfNotNull();
        }

        private static void InitializeAnrCheats()
        {
        }

        private void StartAnrMonitoring()
        {
            try
            {
                Stopwatch stopwatch = Stopwatch.StartNew();
                _logger.Info("Start ANR monitoring.");
                
                // TimeToWait becomes the watchdog's sleep per cycle, and therefore how long the
                // main thread must stall before an ANR is raised.
                _anrWatchDogThread = new AndroidAnrWatchDog(_settings.TimeToWait, _settings.UseDaemonThread);
                // Stopped is subscribed before the thread starts, so a stop always has a watchdog
                // to dispose.
                _bingoApp.Stopped += StopThread;
                _anrWatchDogThread.AppNotResponding += OnAppNotResponding;
                _anrWatchDogThread.Start();
                stopwatch.Stop();
                _logger.Info($"Elapsed {stopwatch.Elapsed.TotalMilliseconds:F3} ms for start anr monitoring.");
            }
            catch (Exception e)
            {
                _logger.Error("Failed to start ANR monitoring.", e);
            }
        }

        private void AttachClientLogsIfNecessary(AnrModel anr)
        {
            if (!_settings.ShouldAttachClientLogsToAnr) return;

            int maxLogSize = _settings.AttachedClientLogsMaxSymbolsCount;

            // Pending log entries are flushed first so the buffer read below includes the latest
            // lines.
            LogManager.Default.Flush();
            
            LogManager.Default.Config.Configure(targetConfigs =>
            {
                // Uses the first InMemoryBufferTarget found; with no such target, ClientLog is
                // left unset.
                var buffer = targetConfigs.FirstOrDefault(c => c.Target is InMemoryBufferTarget)?.Target as InMemoryBufferTarget;
                if (buffer != null)
                {
                    string logs = buffer.GetContents();
                    // Keeps only the newest characters. For example, 10000 characters with a limit
                    // of 4000 keep the last 4000, starting at index 6000. A limit of 0 yields an
                    // empty string.
                    if (logs.Length > maxLogSize)
                    {
                        logs = logs.Substring(logs.Length - maxLogSize);
                    }
                    anr.ClientLog = logs;
                }
            });
        }

        private void FlushClientLogsIfNecessary()
        {
            // A flush is only needed when client logs are reported apart from the ANR file.
            if (!_settings.ShouldReportClientLogsSeparately) return;
            LogManager.Default.Flush();
        }

        private void SendAnrReports()
        {
            try
            {
                Stopwatch stopwatch = Stopwatch.StartNew();

                // ReadAll is lazy, so files are parsed one by one as this loop advances, and
                // unreadable files are skipped and left on disk.
                var anrs = _anrStorage.ReadAll();

                foreach (var anr in anrs)
                {
                    _logger.Info($"Reporting and deleting ANR from {anr.OccuredTime:G}.");

                    // The report is sent before the file is deleted. If reporting throws, the loop
                    // stops and this file and the remaining ones stay for the next session.
                    _anrReporter.ReportAnr(anr);
                    _anrStorage.Delete(anr);
                    
                    // Raised after deletion on whichever thread is sending, which may be a
                    // background thread.
                    AnrReportingEventAggregator.SharedInstance.AnrOccurredInPreviousSession.Raise(anr);

                }
                stopwatch.Stop();
                _logger.Info($"Elapsed {stopwatch.Elapsed.TotalMilliseconds:F3} ms for sending anr reports.");
            }
            catch (Exception e)
            {
                _logger.Error("Failed to send ANR reports.", e);
            }
        }

        private void RunAnrReportsSending()
        {
            // The background task is not awaited; SendAnrReports catches its own exceptions.
            if (_settings.ShouldReportFromBackgroundThread)
                Task.Run(() => SendAnrReports());
            else
                SendAnrReports();
        }
    }
}
