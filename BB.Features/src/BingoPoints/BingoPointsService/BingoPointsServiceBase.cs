/*
 * Shared bingo points logic over the game session's BingoPointsInfo. Subclasses make the server
 * calls and feed the results back in two ways: UpdateBingoPoints replaces the info wholesale, and
 * UpdateBingoPointsAmount adjusts the existing info in place. Both then raise BingoPointsUpdated
 * with the current info. Collecting rewards runs the subclass call first, then marks the matching
 * items collected and claims credit rewards through the rewards manager factory.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.BingoPoints.BingoPointsService.Dto;
using BB.Features.BingoPoints.Converters;
using BB.Features.Communication;
using BB.Features.Models.Bonus.BingoPoints;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt;

namespace BB.Features.BingoPoints.BingoPointsService
{
    public abstract class BingoPointsServiceBase : IBingoPointsService
    {
        private readonly Func<IRewardsManager> _rewardsManagerFactory;
        private readonly GameSession _gameSession;

        public event Action<BingoPointsInfo> BingoPointsUpdated = delegate { };

        protected BingoPointsServiceBase(GameSession gameSession, Func<IRewardsManager> rewardsManagerFactory)
        {
            _gameSession = gameSession;
            _rewardsManagerFactory = rewardsManagerFactory;
        }

        public BingoPointsInfo BingoPointsInfo => _gameSession.GameInfo.BingoPointsInfo;

        public async Task CollectRewardsAsync(int[] rewardIds, CancellationToken token)
        {
            await CollectRewardsInternalAsync(rewardIds);
            // The subclass call gets no token, so cancellation is checked only after it returns; a
            // cancelled collect then skips the local marking and claiming.
            if (token.IsCancellationRequested) return;

            // Only items whose Id appears in rewardIds are flagged, and ids with no matching item
            // are ignored. For example, with rewardIds {2,5} and items 1, 2 and 3, only item 2
            // changes.
            foreach (var bingoPointsRewardItemInfo in BingoPointsInfo.RewardItems
                .Where(x => rewardIds.Contains(x.Id)))
            {
                bingoPointsRewardItemInfo.IsCollected = true;
            }
            
            // The factory is invoked on each collect rather than at construction.
            _rewardsManagerFactory()
                .ClaimAll(RewardEvent.RewardFriends, RewardType.Credits, RewardCollectedDispatchingMode.ForEach);

            
        }

        protected abstract Task CollectRewardsInternalAsync(int[] milestonesIds);

        public abstract void UpdateBingoPointsInfo();

        protected void UpdateBingoPoints(GetBingoPointsInfoResponse bingoPointsInfoResponse)
        {
            var bingoPointsInfo = BingoPointsInfoConverter.Convert(bingoPointsInfoResponse);
            _gameSession.GameInfo.BingoPointsInfo = bingoPointsInfo;
            BingoPointsUpdated(BingoPointsInfo);
        }

        protected void UpdateBingoPointsAmount(UpdateBingoPointsAmountDto addedBingoPointsDto)
        {
            var friendPointsInfo = BingoPointsInfo;

            // With no info loaded yet there is nothing to adjust, so the amount is dropped and no
            // event fires.
            if (friendPointsInfo == null)
            {
                return;
            }

            friendPointsInfo.UpdateRewardItems(addedBingoPointsDto.friendPointsAmount);
            BingoPointsUpdated(BingoPointsInfo);
        }

        public abstract Task<bool> UpdateBingoPointsInfoAsync(IViewContext viewContext, CancellationToken token);
        public abstract int CollectRewardsErrorCode { get; }
    }
}
