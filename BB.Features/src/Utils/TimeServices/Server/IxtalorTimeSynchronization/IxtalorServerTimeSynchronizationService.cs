/*
 * Estimates server time by keeping the smallest gap seen between device time and server timestamps
 * and subtracting it from device time. The messaging lifecycle supplies timestamps through the
 * handler subscribed in the constructor, and Dispose removes that subscription.
 */
using System;
using BB.Features.Utils.TimeServices.Device;
using BB.Messaging;
using BB.MonosyneExt;

namespace BB.Features.Utils.TimeServices.Server.IxtalorTimeSynchronization
{
    public class IxtalorServerTimeSynchronizationService : IServerTimeSynchronizationService
    {
        private readonly IDeviceTimeProvider _deviceTimeProvider;
        private readonly IMessageServiceLifecycle _messageServiceLifecycle;

        /// <summary>
        /// Device time minus server time in milliseconds; it starts at
        /// ServerTime.ClientToServerMinTimeDelta and is only replaced by smaller values.
        /// </summary>
        private long _currentTimeDifferenceMs;

        public event Action<long, string> ServerTimeSynchronized = (_, __) => { };

        public IxtalorServerTimeSynchronizationService(
            IDeviceTimeProvider deviceTimeProvider,
            IMessageServiceLifecycle messageServiceLifecycle)
        {
            _deviceTimeProvider = deviceTimeProvider;
            _messageServiceLifecycle = messageServiceLifecycle;

            _messageServiceLifecycle.TimestampReceived += OnTimestampReceived;
            _currentTimeDifferenceMs = (long)ServerTime.ClientToServerMinTimeDelta.TotalMilliseconds;
        }

        /// <summary>
        /// Example: device time 12:00:00.500 with a stored gap of 500 ms gives 12:00:00.000.
        /// </summary>
        public DateTime Now => _deviceTimeProvider.Now.AddMilliseconds(-_currentTimeDifferenceMs);

        public void Dispose() => _messageServiceLifecycle.TimestampReceived -= OnTimestampReceived;

        private void OnTimestampReceived(long timestamp, string command)
        {
            // Example: device time 1,000,500 ms and timestamp 1,000,200 give a gap of 300, which
            // replaces a stored 500 but not a stored 250.
            var localDiff = _deviceTimeProvider.Now.ToUnixMillisecondsTime() - timestamp;

            if (localDiff < _currentTimeDifferenceMs)
            {
                _currentTimeDifferenceMs = localDiff;
                // Raised only when the gap shrank, with the new gap and the command that carried
                // the timestamp.
                ServerTimeSynchronized(_currentTimeDifferenceMs, command);
            }
        }
    }
}
