/*
 * Extracts default resources on a background thread when the settings say extraction is required,
 * and marks the extracted resources as in use only after a successful run. A failed extraction is
 * logged and reported through the error handler. UseExtracted then stays unset, so
 * ExtractionRequired remains true for a later run. Cancellation ends the command quietly.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Resources.Remote.Default;
using BB.Utils;
using Core.Utils;
using EventStream;
using Monosyne.Storage;
using XLog;

namespace BB.Features.Resources.Remote.Default
{
    internal sealed class ExtractDefaultResourcesCommand : IExtractDefaultResourcesCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(ExtractDefaultResourcesCommand));
        
        private readonly IDefaultResourceSettings _defaultResourceSettings;
        private readonly IDefaultResourceExtractor _defaultResourceExtractor;
        private readonly IEventStream _eventStream;
        private readonly IErrorHandler _errorHandler;
        private readonly Func<IFileStorage> _fileStorageFactory;

        public ExtractDefaultResourcesCommand(IDefaultResourceSettings defaultResourceSettings,
            IDefaultResourceExtractor defaultResourceExtractor, IEventStream eventStream,
            IErrorHandler errorHandler, Func<IFileStorage> fileStorageFactory)
        {
            _defaultResourceSettings = defaultResourceSettings;
            _defaultResourceExtractor = defaultResourceExtractor;
            _eventStream = eventStream;
            _errorHandler = errorHandler;
            _fileStorageFactory = fileStorageFactory;
        }
        
        public async Task ExecuteAsync(CancellationToken cancellationToken)
        {
            // Skips the work when extraction is disabled or has already been done.
            if (!_defaultResourceSettings.ExtractionRequired)
            {
                return;
            }

            try
            {
                // An OperationCanceledException is swallowed below, so a cancelled run completes
                // without an error.
                await AsyncOps.TryOnBackgroundThread(ExtractAndReport, cancellationToken);
            }
            catch (OperationCanceledException)
            {
            }
        }

        private void ExtractAndReport()
        {
            Log.Info("Extracting default resources in background...");
            try
            {
                var stopwatch = Stopwatch.StartNew();
                // A new file storage is created for each run and disposed as soon as extraction
                // returns, before the timing is logged.
                using (var fileStorage = _fileStorageFactory())
                {
                    _defaultResourceExtractor.Extract(fileStorage);
                }
                var time = (float)stopwatch.Elapsed.TotalSeconds;
                Log.Info($"Extracting default resources in background took '{time}' s");

                _eventStream.SendAsync(GeneratedEvents.DEFAULT_ASSETS_EXTRACT_TIME(time));
                
                // Set last, so a throw anywhere above skips it. The setter also throws if
                // extraction was disabled in the meantime, and the catch below then reports that.
                _defaultResourceSettings.UseExtracted = true;
            }
            catch (Exception e)
            {
                Log.Warn("Extracting default resources failed", e);
                _errorHandler.Handle(new ReportableError(15015, "", e));
            }
        }
    }
}
