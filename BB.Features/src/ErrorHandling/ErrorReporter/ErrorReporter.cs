/*
 * Sends serialized error reports through the reporter API and keeps failed ones in ErrorStorage
 * for a later retry. ReportAsync builds and serializes a report. If sending fails, it tags the
 * error with a random resend name, rebuilds the report so its log starts with that tag, and saves
 * it under the same name. ReportFromCacheAsync later walks the stored keys, resends each report
 * and deletes only those that succeed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BB.Features.ErrorHandling.ErrorReporter.Communication;
using BB.Features.ErrorHandling.ErrorReporter.Dto;
using BB.Logging;
using Core;
using Core.Utils;
using Newtonsoft.Json;
using XLog;

namespace BB.Features.ErrorHandling.ErrorReporter
{
    internal class ErrorReporter : IErrorReporter
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(typeof(ErrorReporter).Name);

        private readonly IErrorReporterApi _errorReporterApi;
        private readonly IReportBuilder _reportBuilder;
        private readonly ErrorStorage _errorStorage;

        //for prevent concurrent access to api when synchronization operation in progress
        private static readonly System.Threading.SemaphoreSlim Semaphore = new System.Threading.SemaphoreSlim(1, 1);

        public ErrorReporter(
            IErrorReporterApi errorReporterApi,
            IReportBuilder reportBuilder,
            ErrorStorage errorStorage)
        {
            _errorReporterApi = errorReporterApi;
            _reportBuilder = reportBuilder;
            _errorStorage = errorStorage;
        }

        public async Task ReportAsync(ReportableError error)
        {
            string reportString = await SerializeReportAsync(_reportBuilder.BuildReport(error)).ConfigureAwait(false);

            if (!await ReportInternalAsync(reportString))
            {
                Log.Info($"Save failed report to storage");

                string fileName = Path.GetRandomFileName();

                // This writes onto the caller's error object, so the rebuilt report's log begins
                // with this marker, which holds the same name used as the storage key.
                error.ResendInfo = $"[Resend. fileName:{fileName}]";

                reportString = await SerializeReportAsync(_reportBuilder.BuildReport(error)).ConfigureAwait(false);
                _errorStorage.SaveReport(reportString, fileName);
            }
        }

        public async Task ReportFromCacheAsync()
        {
            Log.Info($"Send error reports from storage");
            // With a zero timeout, if another retry pass holds the semaphore, the call returns at
            // once instead of waiting. The semaphore is static, so it is shared by all instances.
            if (!Semaphore.Wait(TimeSpan.Zero))
            {
                return;
            }

            try
            {
                // The set drops duplicate keys, so each stored report is sent at most once per
                // pass.
                var hashSet = new HashSet<string>(_errorStorage.GetReportKeys());
                foreach (string reportKey in hashSet)
                {
                    string report = _errorStorage.GetReport(reportKey);
                    if (await ReportInternalAsync(report).ConfigureAwait(false))
                    {
                        // Reports that fail to send stay in storage for the next pass.
                        _errorStorage.RemoveReport(reportKey);
                    }
                }
            }
            finally
            {
                Semaphore.Release();
            }
        }

        private async Task<bool> ReportInternalAsync(string report)
        {
            try
            {
                // Exceptions other than AppException propagate to the caller instead of turning
                // into false.
                return (await _errorReporterApi.ReportErrorAsync(report)).success;
            }
            catch (AppException ex)
            {
                Log.Warn(LogCategory.Analytics, $"Can't send error report: {report}", ex);
                return false;
            }
        }

        private static Task<string> SerializeReportAsync(ErrorReport report)
        {
            return TaskUtils.Run(() => JsonConvert.SerializeObject(report));
        }
    }
}
