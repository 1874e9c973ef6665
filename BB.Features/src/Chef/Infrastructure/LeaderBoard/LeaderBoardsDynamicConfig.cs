/*
 * Reads the leader-board tuning values from dynamic configuration once, in the constructor, and
 * exposes them as get-only properties, so a later configuration change is not seen by an existing
 * instance. The defaults passed for missing keys are zero retries, a zero interval and all three
 * flags off.
 */
using BB.Utils;
using DynamicConfig;

namespace BB.Features.Chef.Infrastructure.LeaderBoard
{
    public class LeaderBoardsDynamicConfig : ILeaderBoardsDynamicConfig
    {
        public LeaderBoardsDynamicConfig(IDynamicConfig dynamicConfig)
        {
            // Each key is read once here, and the second argument is the value used when the key
            // is absent.
            RequestRetryCount = dynamicConfig.GetOrDefault("chef:leader_board:request_retry_count", 0);
            RequestRetryIntervalMs = dynamicConfig.GetOrDefault("chef:leader_board:request_retry_interval_ms", 0);
            ValidateChefPoints = dynamicConfig.GetOrDefault("chef:leader_board:validate_response_chef_points", false);
            ReportInconsistentDataError = dynamicConfig.GetOrDefault("chef:leader_board:report_inconsistent_data_error", false);
            CorrectInconsistentData = dynamicConfig.GetOrDefault("chef:leader_board:correct_inconsistent_data", false);
        }

        public int RequestRetryCount { get; }

        public int RequestRetryIntervalMs { get; }

        public bool ValidateChefPoints { get; }

        public bool ReportInconsistentDataError { get; }

        public bool CorrectInconsistentData { get; }
    }
}
