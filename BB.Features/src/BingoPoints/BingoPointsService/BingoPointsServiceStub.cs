/*
 * No-op bingo points service, chosen when the feature is unavailable. It exposes no info, never
 * raises BingoPointsUpdated and completes collects immediately. It reports every info load as
 * failed by returning false, which makes OpenBingoPointsCommand stop before opening the
 * controller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Models.Bonus.BingoPoints;

namespace BB.Features.BingoPoints.BingoPointsService
{
    class BingoPointsServiceStub : IBingoPointsService
    {
        public event Action<BingoPointsInfo> BingoPointsUpdated;

        public BingoPointsInfo BingoPointsInfo => null;

        public int CollectRewardsErrorCode => default;

        public Task CollectRewardsAsync(int[] rewardIds, CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public void UpdateBingoPointsInfo() { }

        public Task<bool> UpdateBingoPointsInfoAsync(IViewContext viewContext, CancellationToken token)
        {
            return Task.FromResult(false);
        }
    }
}
