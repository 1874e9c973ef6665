/*
 * Collects recent log entries and a plain-text description of the device, OS, app version, game
 * time, build info and, when present, the user and session ids. Both are then handed to the
 * ILogSender, and its result is returned.
 */
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BB.Device;
using Core;
using EventStream;
using Monosyne;
using XLog;

namespace BB.Logging
{
    public class LogSenderFacade
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(LogSenderFacade));
        private const int LogsCountToSend = 2;

        private readonly ILogSender _logSender;
        private readonly IDeviceInfo _deviceInfo;
        private readonly Game _game;
        private readonly IAmbientContext _ambientContext;

        public LogSenderFacade(ILogSender logSender, IDeviceInfo deviceInfo, Game game, IAmbientContext ambientContext)
        {
            _logSender = logSender;
            _deviceInfo = deviceInfo;
            _game = game;
            _ambientContext = ambientContext;
        }

        public Task<OperationResult<string>> SendAsync(CancellationToken cancellationToken)
        {
            Log.Info("Sending log...");

            var logsData = GetLogsData();
            var description = GetLogDescription();
            // Logs and description are gathered on the calling thread before the send starts.
            return _logSender.SendAsync(logsData, description, cancellationToken);
        }


        /// <summary>
        /// Reads the last two entries from each log storage and prefers the first storage that
        /// returned exactly two; otherwise it takes the first storage's result. For example,
        /// storages returning one and two entries give the second storage's pair. With no storages
        /// at all, First throws.
        /// </summary>
        private static byte[][] GetLogsData()
        {
            var eachTargetLogs = LogManager.Default.Config
                .GetLogStorages()
                .Select(x => x.GetLastLogs(LogsCountToSend))
                .ToArray();

            var oneTargetLogs = eachTargetLogs
                .FirstOrDefault(x => x.Length == LogsCountToSend);

            return oneTargetLogs ?? eachTargetLogs.First();
        }

        private string GetLogDescription()
        {
            var descriptionBuilder = new StringBuilder();

            void AppendLineIf(bool condition, string value)
            {
                if (condition) {
                    descriptionBuilder.AppendLine(value);
                }
            }

            descriptionBuilder.AppendLine(_deviceInfo.DeviceName);
            descriptionBuilder.AppendLine(_deviceInfo.OsName + " " + _deviceInfo.OsVersion);
            descriptionBuilder.AppendLine(_deviceInfo.GetFullVersion(" #"));
            descriptionBuilder.AppendLine("GameTime: " + _game.TotalTime.ToString("hh\\:mm\\:ss"));
            descriptionBuilder.AppendLine(BuildInfo.Info);

            // A null user or session id leaves its line out rather than printing an empty value.
            var userId = _ambientContext.GetValue("user_id");
            var sessionId = _ambientContext.GetValue("session_id");
            AppendLineIf(userId != null, $"UserId: {userId}");
            AppendLineIf(sessionId != null, $"SessionId: {sessionId}");

            return descriptionBuilder.ToString();
        }
    }
}
