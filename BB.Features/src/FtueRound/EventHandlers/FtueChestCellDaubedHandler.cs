/*
 * When a daubed cell has the Chest modifier, takes the next chest reward from the round summary,
 * records it in the chest progress and shows the new chest count on the round view. Its priority
 * is High, while FtueCellDaubedHandler's is Normal.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueChestCellDaubedHandler : IFtueCellDaubedHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueChestCellDaubedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.High;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            // The property pattern also fails when Cell is null, so such an event leaves the
            // result Unhandled.
            if (e is FtueCellEvent { Cell: { Modifier: FtueCellModifiers.Chest } })
            {
                FtueRoundModel roundModel = _infoProvider.RoundModel;
                FtueChestProgress chestProgress = roundModel.ChestProgress;
                // The count before this chest is added is the index into ChestsRewards. The first
                // chest daubed takes entry 0, the second takes entry 1.
                FtueReward chestReward = roundModel.RoundSummary.ChestsRewards[chestProgress.CollectedChestsCount];
                chestProgress.AddDaubedChest(chestReward);
                // The count is read after AddDaubedChest, so the view receives the value that
                // includes this chest.
                view.SetChestsCount(chestProgress.CollectedChestsCount);

                result = FtueTutorialEventHandlerResult.Handled;
            }
            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
