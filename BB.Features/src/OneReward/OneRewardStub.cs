/*
 * IOneReward that does nothing: every task completes at once, every number is zero, no rewards
 * account is attached and there are no statuses. Its StatusChanged event has an empty default
 * handler and nothing in this class raises it.
 */
namespace BB.Features.OneReward
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using Core.Utils;

    public class OneRewardStub : IOneReward
    {
        public int StatusId => 0;

        public long StatusPoints => 0L;

        public bool TotalRewardsAccountAttached => false;

        public Task InitializeAsync(IOneRewardInitializationParams initParams, CancellationToken token)
        {
            return TaskUtils.CompletedTask;
        }

        public Task UpdateAsync(CancellationToken token)
        {
            return TaskUtils.CompletedTask;
        }

        public Task ShowPopupAsync(CancellationToken token, string deepLink)
        {
            return TaskUtils.CompletedTask;
        }

        public void ClosePopup()
        {
        }

        public int GetRewardCreditsForAmount(float amount)
        {
            return 0;
        }

        public int GetStatusPointsForAmount(float amount)
        {
            return 0;
        }

        /// <summary>
        /// Always zero, so any point total maps to status id 0.
        /// </summary>
        public int GetStatusIdByStatusPoints(long statusPoints)
        {
            return 0;
        }

        /// <summary>
        /// Returns a new empty array on every call.
        /// </summary>
        public StatusModel[] GetStatuses()
        {
            return new StatusModel[0];
        }

        /// <summary>
        /// The empty default delegate means raising the event needs no null check.
        /// </summary>
        public event Action<int, int> StatusChanged = delegate { };
    }
}
