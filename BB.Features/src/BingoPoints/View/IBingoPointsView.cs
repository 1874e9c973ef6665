/*
 * Bingo points popup contract. It raises events when the user collects one reward by bag id,
 * collects all, or invites friends. The caller drives its bags, progress, countdown, remaining
 * points, collect button and close date, and the popup completes with a Unit result and can be
 * cancelled.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.BingoPoints.View
{
    public interface IBingoPointsView : IContentViewWithResult<Unit>, ICancallable
    {
        event Action<int> CollectReward;
        event Action CollectAllRewards;
        event Action InviteFriends; 
        
        void InactivateRewardBag(int bagId);
        void ActivateRewardBag(int bagId);
        void SetBagReward(int bagId, long reward);
        Task PlayCollectingAnimationAsync(int[] ids);
        void MarkBagAsCollected(int bagId);
        void SetProgressInfo(float current, int total);
        void SetCountdown(TimeSpan value);
        void SetAllBagsReachedText();
        void ShowRemainingPoints(int value);
        void HideRemainingPoints();
        void InactivateCollectButton();
        void ActivateCollectButton();
        void SetCloseDate(DateTime date);
    }
}
