/*
 * Immutable set of indication flags plus the keepalive retry count, created either through the
 * public constructor or as the shared Empty instance.
 */
namespace BB.Features.IndicationConfig.Models
{
    public class IndicationConfigModel
    {
        /// <summary>
        /// Built with the private constructor, so its fields keep their defaults: all three flags
        /// false and KeepaliveRetryCount 0. It is a single shared object.
        /// </summary>
        public static readonly IndicationConfigModel Empty = new IndicationConfigModel();

        public readonly bool KeepAliveResetAnyCommand;
        public readonly bool RoundFreezeMonitoringFeatureEnabled;
        public readonly bool DisablePowerup;
        public readonly int KeepaliveRetryCount;

        /// <summary>
        /// Private so that only Empty can be created without arguments.
        /// </summary>
        private IndicationConfigModel()
        {
        }

        public IndicationConfigModel(
            bool keepAliveResetAnyCommand,
            bool roundFreezeMonitoringFeatureEnabled,
            bool disablePowerup,
            int keepaliveRetryCount)
        {
            KeepAliveResetAnyCommand = keepAliveResetAnyCommand;
            RoundFreezeMonitoringFeatureEnabled = roundFreezeMonitoringFeatureEnabled;
            DisablePowerup = disablePowerup;
            KeepaliveRetryCount = keepaliveRetryCount;
        }
    }
}
