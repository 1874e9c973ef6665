/*
 * Stands in for the reward service when the feature is off. It always reports maintenance, returns
 * no statuses, completes every async call at once and refuses every TryExecute. Only the tier is
 * real, copied once from the server session at construction. Nothing in this class raises its
 * events.
 */
namespace BB.Features.OneReward
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    
    using BB.Features.Communication;
    
    public class DisabledOneRewardService : IOneRewardService, IOneRewardEventDispatcher
    {
        public OneRewardTier Tier { get; }

        public StatusModel[] Statuses => Array.Empty<StatusModel>();

        /// <summary>
        /// Always true, so callers that check Maintenance treat the feature as unavailable.
        /// </summary>
        public bool Maintenance => true;

        public event Action<OneRewardTier> TierChanged = delegate { };

        public event Action<bool> MaintenanceChanged = delegate { };

        public event Action StatusPointsAdded = delegate { };

        public DisabledOneRewardService(ServerSession serverSession)
        {
            Tier = serverSession.OneRewardInfo.Tier;
        }

        public Task InitializeAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public Task UpdateAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Always fails with a null result, matching how the live service behaves during
        /// maintenance.
        /// </summary>
        public bool TryExecute(OneRewardMethod method, OneRewardProperty property, string parameter, out object result)
        {
            result = null;

            return false;
        }

        public Task ShowPopupAsync(CancellationToken token, string deepLink = null, Action popupShowing = null)
        {
            return Task.CompletedTask;
        }

        public void AddStatusPoints(long points)
        {
        }
    }
}
