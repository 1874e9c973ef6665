/*
 * Turns a ReportableError into an ErrorReport DTO. Server version, log limit and city id are read
 * once, at construction. BuildReport then builds the log message and fills the device and version
 * fields in PrepareReport. Last, it overwrites the user and session fields when both sessions
 * exist in the error handler context.
 */
using System.Text;
using BB.Device;
using BB.Features.Communication.Utils;
using BB.Features.ErrorHandling.ErrorReporter.Dto;
using BB.Logging;
using BB.Networking;
using EventStream;

namespace BB.Features.ErrorHandling.ErrorReporter
{
    internal class ReportBuilder : IReportBuilder
    {
        private readonly IDeviceInfo _deviceInfo;
        private readonly IErrorHandlerContext _errorHandlerContext;
        private readonly string _serverVersion;
        private readonly int _logMaxLength;
        private readonly int _cityId;

        public ReportBuilder(
            IDeviceInfo deviceInfo,
            IServerSettings serverSettings,
            IReportBuilderSettings reportBuilderSettings,
            IAmbientContext ambientContext,
            IErrorHandlerContext errorHandlerContext)
        {
            _deviceInfo = deviceInfo;
            _errorHandlerContext = errorHandlerContext;
            _serverVersion = serverSettings.Version;
            _logMaxLength = reportBuilderSettings.LogMaxLength;

            // The ambient value is read only here, so later changes are not seen. A missing value
            // gives 0, and a non-null value must be a boxed int for the cast to succeed.
            object cityId = ambientContext.GetValue("city_id");
            _cityId = cityId != null ? (int) cityId : 0;
        }

        public ErrorReport BuildReport(ReportableError error)
        {
            string message = BuildMessage(error, _logMaxLength);
            ErrorReport report = PrepareReport(error, message);
            // This runs last because it replaces the placeholder log_id that PrepareReport sets.
            report = PrepareAuthenticatedParameters(error, report);
            return report;
        }

        public ErrorReport PrepareAuthenticatedParameters(ReportableError error, ErrorReport report)
        {
            // Both sessions are required. If either is missing, the report keeps log_id
            // "unknown_<code>" and gets no user or session fields.
            if (_errorHandlerContext.GameSession != null && _errorHandlerContext.ServerSession != null)
            {
                var gameSession = _errorHandlerContext.GameSession;
                var serverSession = _errorHandlerContext.ServerSession;

                report.user_id = gameSession.UserProfile.UserId;
                report.fb_user_id = DataObfuscationPolicy.ObfuscateIdentifier(gameSession.SocialNetworkId);
                report.session_id = serverSession.SessionId;
                // For user id 42 and error code 620 this gives "42_620", replacing "unknown_620".
                report.log_id = $"{gameSession.UserProfile.UserId}_{error.ErrorCode}";
            }

            return report;
        }

        private ErrorReport PrepareReport(ReportableError error, string message)
        {
            string errorCode = error.ErrorCode.ToString();
            ErrorReport report;
            if (error.ErrorContext != null)
            {
                // With a context, the subclass carries the context object and its domain code, so
                // domain_code is the only place DomainCode appears in the JSON.
                report = new ErrorWithContextReport()
                {
                    domain = error.ErrorContext,
                    domain_code = error.ErrorContext.DomainCode,
                };
            }
            else
            {
                report = new ErrorReport();
            }

            report.timestamp = Time.UnixTimestamp;
            report.log = message;
            report.game_name = "BINGO Blitz";
            report.client_version = _deviceInfo.GetClientVersionForClient().ToString();
            report.server_version = _serverVersion;
            report.client_device_type = _deviceInfo.ClientDeviceType;
            report.city_id = _cityId.ToString();
            report.os = $"{_deviceInfo.OsName} {_deviceInfo.OsVersion}";
            report.error_code = errorCode;
            report.log_id = $"unknown_{error.ErrorCode}";
            report.device_log_id = error.DeviceLogInfo;
            return report;
        }

        private static string BuildMessage(ReportableError error, int maxLength)
        {
            var sb = new StringBuilder();
            // ResendInfo comes first, so a resend marker survives the truncation below.
            sb.Append(error.ResendInfo);
            sb.Append(error.Message);

            if (error.Exception != null)
            {
                sb.Append("-->");
                string exceptionDetails = BB.Utils.ExceptionUtils.GetExceptionDetails(error.Exception);
                sb.Append(exceptionDetails);
            }

            // Truncation keeps the start of the text. With the default limit of 10000, a
            // 12000-character message loses its last 2000 characters.
            if (sb.Length <= maxLength)
            {
                return sb.ToString();
            }

            return sb.ToString(0, maxLength);
        }
    }
}
