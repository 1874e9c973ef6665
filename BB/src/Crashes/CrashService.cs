/*
 * Process-wide singleton that records crashes and errors as metadata under this run's container
 * and sends containers left by earlier runs through every reporter. Initialize must succeed
 * exactly once before CollectCrash, CollectError or SendReportsAsync may be used; a failed attempt
 * blocks all later use. Each session start is reported to every reporter. When unmanaged-crash
 * handling is on, a fatal placeholder entry is also written so a native crash still has metadata
 * on the next run. HasCrashedInLastSessionAsync becomes true on the first fatal crash met while
 * sending, and false once sending ends without one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Crashes.Communication;
using BB.Crashes.Metadata;
using BB.Logging;
using Core.App;
using Core.Storage;
using XLog;

namespace BB.Crashes
{
    public sealed class CrashService
    {
        private static CrashService _current;
        private static readonly Logger Log =
                LogManager.Default.GetLogger(nameof(CrashService), LogCategory.Core);

        /// <summary>
        /// Lock object for lazy creation of the singleton.
        /// </summary>
        private static readonly object CurrentSyncRoot = new object();
        /// <summary>
        /// Created once per instance and reused for every session's placeholder entry, so all
        /// sessions in a run write under the same crash id.
        /// </summary>
        private readonly string _pendingUnhandledCrashId;
        /// <summary>
        /// Copied from CrashIds, so crashes collected now go into this run's container, and
        /// SendReportsAsync skips that container.
        /// </summary>
        private readonly string _crashContainerId;
        /// <summary>
        /// RunContinuationsAsynchronously keeps awaiters from running inline inside
        /// SendReportsAsync when TrySetResult is called.
        /// </summary>
        private readonly TaskCompletionSource<bool> _hasCrashedInLastSessionCompletionSource;

        private ICrashReporter[] _crashReporters;
        private CrashStorage _crashStorage;
        private CrashMetadataProvider _crashMetadataProvider;
        private SessionTracker _sessionTracker;
        private bool _handleUnmanagedCrashes;
        private InitializationState _initializationState;

        private CrashService()
        {
            _pendingUnhandledCrashId = Guid.NewGuid().ToString("D");
            _crashContainerId = CrashIds.CrashContainerId;
            _hasCrashedInLastSessionCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        }

        public static CrashService Current
        {
            get
            {
                // ReSharper disable once InvertIf
                if (_current == null)
                {
                    // The second null check inside the lock stops two threads that both saw null
                    // from each creating an instance.
                    lock (CurrentSyncRoot)
                    {
                        if (_current == null)
                        {
                            _current = new CrashService();
                        }
                    }
                }

                return _current;
            }
        }

        /// <summary>
        /// Set during initialization to the subdirectory named after this run's container id.
        /// </summary>
        public string CurrentCrashDirectoryPath { get; private set; }

        public void Initialize(
                ICrashReporter[] crashReporters,
                IApp app,
                CrashMetadataProvider crashMetadataProvider,
                CrashServiceSettings settings)
        {
            // Only the NotStarted state passes, so a second call throws even while the first is
            // still running.
            ThrowIfAlreadyTriedToInitialize();

            // Marked Started before the work begins, so a call that overlaps the first one is
            // rejected.
            _initializationState = InitializationState.Started;

            try
            {
                InitializeInternal(crashReporters, app, crashMetadataProvider, settings);
                _initializationState = InitializationState.Completed;
            }
            catch
            {
                // A failed attempt is recorded as Failed, which makes every later Initialize and
                // Collect call throw; the original exception is then rethrown.
                _initializationState = InitializationState.Failed;
                throw;
            }
        }
        
        public void CollectCrash(Exception exception, string description)
        {
            ThrowIfNotInitialized();

            CollectInternal(exception, description, true);
        }

        public void CollectError(Exception exception, string description)
        {
            ThrowIfNotInitialized();

            CollectInternal(exception, description, false);
        }

        public async Task SendReportsAsync()
        {
            ThrowIfNotInitialized();

            var exceptions = new List<Exception>();

            var hasCrashedInLastSession = false;

            try
            {
                // This run's own container is excluded because it holds crashes still being
                // recorded, not ones left by a previous run.
                var containerIds = _crashStorage.GetContainerIds().Where(id => !id.Equals(_crashContainerId, StringComparison.Ordinal)).ToArray();

                Log.Trace($"'{containerIds.Length}' crashes found");

                foreach (string crashContainerId in containerIds)
                {
                    try
                    {
                        // One minidump per container is shared by every unhandled crash entry in
                        // that container.
                        var minidump = _crashStorage.ReadMinidump(crashContainerId);

                        IEnumerable<CrashMetadata> containerCrashes = _crashStorage.ReadCrashes(crashContainerId);

                        foreach (CrashMetadata crash in containerCrashes)
                        {
                            // Entries written by CollectInternal have Unhandled false, and so
                            // count as managed; the session placeholder has Unhandled true.
                            bool isManagedCrash = !crash.Unhandled;
                            
                            // crash is unhandled should contain a minidump
                            if (!isManagedCrash)
                            {
                                crash.Minidump = minidump;
                            }

                            // if there no crash log information -> don't handle it
                            var needLogCrash = minidump != null || _crashMetadataProvider.HasPendingNativeCrashes;

                            // An unhandled entry with neither a minidump nor pending native
                            // crashes is deleted without being sent.
                            if (isManagedCrash || needLogCrash)
                            {
                                // Only the first fatal crash completes the task with true; later
                                // calls to TrySetResult would be ignored anyway.
                                if (!hasCrashedInLastSession && crash.Fatal)
                                {
                                    hasCrashedInLastSession = true;
                                    _hasCrashedInLastSessionCompletionSource.TrySetResult(true);
                                }

                                var crashLog = needLogCrash ? _crashStorage.ReadCrashLogFile(crashContainerId, 60000) : new byte[0];

                                // Send failures are collected and rethrown after all containers
                                // are processed, so one failing report does not stop the rest.
                                try
                                {
                                    await SendReportAsync(crash, crashLog);
                                }
                                catch (Exception e)
                                {
                                    exceptions.Add(e);
                                }
                            }

                            // The crash is deleted even when sending it failed.
                            _crashStorage.DeleteCrash(crashContainerId, crash.Id);
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error("Unable to read a crash report", e);
                    }
                    finally
                    {
                        // The container is removed even when reading it threw, so a damaged
                        // container is not retried on the next run.
                        _crashStorage.DeleteContainer(crashContainerId);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Unable to get crash containers", e);
            }
            finally
            {
                // Completes the task with false if nothing set it to true, so awaiters never wait
                // forever; read and listing errors are only logged.
                _hasCrashedInLastSessionCompletionSource.TrySetResult(false);
            }

            // A single failure is rethrown as itself; two or more are wrapped in one
            // AggregateException.
            if (exceptions.Count == 1)
            {
                throw exceptions[0];
            }

            if (exceptions.Count > 1)
            {
                throw new AggregateException("Failed to send crashes", exceptions);
            }
        }

        /// <summary>
        /// The task completes only during SendReportsAsync, so awaiting it before that call waits
        /// until sending runs.
        /// </summary>
        public Task<bool> HasCrashedInLastSessionAsync()
        {
            return _hasCrashedInLastSessionCompletionSource.Task;
        }

        private void InitializeInternal(
                ICrashReporter[] crashReporters,
                IApp app,
                CrashMetadataProvider crashMetadataProvider,
                CrashServiceSettings settings)
        {
            _crashReporters = crashReporters;
            _crashStorage = new CrashStorage(settings.CrashReportsDirectory);
            _crashMetadataProvider = crashMetadataProvider;
            CurrentCrashDirectoryPath = settings.CrashReportsDirectory.Subdirectory(_crashContainerId).Path;
            _handleUnmanagedCrashes = settings.HandleUnmanagedCrashes;

            _sessionTracker = new SessionTracker();
            // The handler is attached before Resume, so a session start raised by Resume reaches
            // OnSessionStarted.
            _sessionTracker.SessionStarted += OnSessionStarted;
            _sessionTracker.Resume();

            // App pause and resume events drive the session tracker for the rest of the process.
            app.Paused += _sessionTracker.Pause;
            app.Resumed += _sessionTracker.Resume;
        }

        /// <summary>
        /// Writes a new crash entry with a fresh GUID into this run's container; it is sent only by
        /// a later run's SendReportsAsync. The fatal flag is true from CollectCrash and false from
        /// CollectError.
        /// </summary>
        private void CollectInternal(Exception exception, string description, bool fatal)
        {
            var crash = new CrashMetadata
            {
                Id = Guid.NewGuid().ToString("D"),
                SessionId = _sessionTracker.SessionId,
                Details = _crashMetadataProvider.GetDetailsMetadata(),
                Device = _crashMetadataProvider.GetDeviceMetadata(),
                Exception = _crashMetadataProvider.GetExceptionMetadata(exception),
                Description = description,
                Fatal = fatal
            };

            _crashStorage.WriteCrash(_crashContainerId, crash);
        }

        /// <summary>
        /// Async void event handler: exceptions here cannot reach the event source, so they are
        /// logged instead.
        /// </summary>
        private async void OnSessionStarted(string sessionId)
        {
            try
            {
                await OnSessionStartedAsync(sessionId);
            }
            catch (Exception e)
            {
                Log.Error("Session start handling failed", e);
            }
        }

        /// <summary>
        /// Reports the session start to every reporter in parallel, then optionally writes the
        /// placeholder entry.
        /// </summary>
        private async Task OnSessionStartedAsync(string sessionId)
        {
            CrashDeviceMetadata deviceMetadata = _crashMetadataProvider.GetDeviceMetadata();

            // If any reporter fails, WhenAll throws and the placeholder entry is not written for
            // this session.
            await Task.WhenAll(
                    _crashReporters.Select(reporter => reporter.ReportSessionStartedAsync(deviceMetadata, sessionId)));

            if (_handleUnmanagedCrashes)
            {
                CrashDetailsMetadata detailsMetadata = _crashMetadataProvider.GetDetailsMetadata();

                var crashMetadata = new CrashMetadata
                {
                    Id = _pendingUnhandledCrashId,
                    SessionId = sessionId,
                    Details = detailsMetadata,
                    Device = deviceMetadata,
                    Fatal = true,
                    // This flag will tell us whether crash happened in last session.
                    Unhandled = true
                };

                // This crash entry will be replaced with new information on unhandled crash.
                _crashStorage.WriteCrash(_crashContainerId, crashMetadata);
            }
        }

        /// <summary>
        /// The metadata provider can veto a report. Otherwise every reporter is called in parallel,
        /// and the returned task faults if any of them fails.
        /// </summary>
        private Task SendReportAsync(CrashMetadata crash, byte[] crashLog)
        {
            // ReSharper disable once InvertIf
            if (_crashMetadataProvider.OnReportSending(crash))
            {
                Log.Info($"Sending report '{crash.Id}'");
                
                return Task.WhenAll(
                        _crashReporters.Select(reporter => reporter.ReportCrashAsync(crash, crashLog)));
            }
            else
            {
                Log.Info($"Skipping sending report '{crash.Id}'");
                
                return Task.CompletedTask;
            }
        }

        private void ThrowIfNotInitialized()
        {
            if (_initializationState != InitializationState.Completed)
            {
                throw new InvalidOperationException($"Crash service must be initialized. Current state is {_initializationState}.");
            }
        }

        private void ThrowIfAlreadyTriedToInitialize()
        {
            if (_initializationState != InitializationState.NotStarted)
            {
                throw new InvalidOperationException($"There is only one attempt to initialize crash service. Current state is {_initializationState}.");
            }
        }

        /// <summary>
        /// One-way lifecycle: NotStarted, then Started, then Completed or Failed; no path leads
        /// back.
        /// </summary>
        private enum InitializationState
        {
            NotStarted,
            Started,
            Completed,
            // Partial initialization can lead to different problems.
            Failed
        }
    }
}
