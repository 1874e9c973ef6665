using System;
using Monosyne.Core;

namespace BB
{
    /// <summary>
    /// This class is a container for the time that is received from server
    /// </summary>
    public static class ServerTime
    {
        /// <summary>
        /// This property represents the current time of the server. 
        /// Can be before of after the local time depends on the time of local device and the time the server sent us.
        /// </summary>
        public static DateTime Now => ServerTimeProvider.Now;

        /// <summary>
        /// Time delta between client and server
        /// </summary>
        public static TimeSpan ClientToServerTimeDelta => ServerTimeProvider.ClientToServerTimeDelta;

        /// <summary>
        /// Min time delta between client and server
        /// </summary>
        public static TimeSpan ClientToServerMinTimeDelta =>  ServerTimeProvider.ClientToServerMinTimeDelta;

        /// <summary>
        /// Returns true if ClientToServerTimeDelta lower then the threshold
        /// Threshold is pre-determined and shouldn't exceed a certain value
        /// </summary>
        public static bool ClientTimeAcceptsThreshold => ServerTimeProvider.ClientTimeAcceptsThreshold;


        /// <summary>
        /// This method is used to adjust the time difference between the client and the server. 
        /// Need to call this method after each server response
        /// </summary>
        /// <param name="serverTime">Time that the server sent us</param>
        public static void AdjustTime(DateTime serverTime)
        {
            // The delta is local minus server, so a server running 30 seconds ahead gives -30s and
            // Now adds those 30 seconds back.
            ServerTimeProvider.AdjustTime(Time.Now - serverTime);
        }

        /// <summary>
        /// One shared provider holds the delta for the whole process; it starts at zero, so Now
        /// equals local UTC until a larger correction arrives.
        /// </summary>
        private static readonly ServerTimeProvider ServerTimeProvider = new ServerTimeProvider();
    }


    /// <summary>
    /// Class to provide time from server to client, also fields need to implement manipulations with time.
    /// </summary>
    internal class ServerTimeProvider
    {
        // The threshold is set to one minute.
        // It means that our requests may not be more accurate than up to one minute.
        public static readonly TimeSpan ClientToServerDeltaThreshold =  TimeSpan.FromMinutes(1);

        /// <summary>
        /// Get server's current time
        /// </summary>
        public DateTime Now => Time.Now - ClientToServerTimeDelta;

        /// <summary>
        /// Time delta between client and server
        /// </summary>
        public TimeSpan ClientToServerTimeDelta { get; private set; }

        /// <summary>
        /// Min time delta between client and server
        /// </summary>
        public TimeSpan ClientToServerMinTimeDelta { get; private set; } = TimeSpan.MaxValue;
        
        /// <summary>
        /// Returns true if ClientToServerTimeDelta lower then the threshold
        /// Threshold is pre-determined and shouldn't exceed a certain value
        /// </summary>
        public bool ClientTimeAcceptsThreshold => ClientToServerTimeDelta.Duration() < ClientToServerDeltaThreshold.Duration();
        
        /// <summary>
        /// Adjust time between client and server.
        /// </summary>
        /// <param name="clientToServerDelta">Client to server time delta</param>
        public void AdjustTime(TimeSpan clientToServerDelta)
        {
            // Accepting only if we're changing to large delta time
            if ((ClientToServerTimeDelta - clientToServerDelta).Duration() > ClientToServerDeltaThreshold)
            {
                // Jitter within one minute of the stored delta is ignored so Now does not jump on
                // every response; starting from zero, a 90s offset is taken but a 40s one is not.
                ClientToServerTimeDelta = clientToServerDelta;
            }

            // Always accepting and using min time
            if (clientToServerDelta < ClientToServerMinTimeDelta)
            {
                // The minimum starts at TimeSpan.MaxValue, so the first report always sets it, and
                // it only ever decreases afterwards.
                ClientToServerMinTimeDelta = clientToServerDelta;
            }
        }
    }
}
