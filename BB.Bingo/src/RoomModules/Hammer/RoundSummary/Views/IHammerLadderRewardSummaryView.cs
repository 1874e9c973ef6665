/*
 * Contract for the ladder part of the hammer round summary, also a fly-reward point container. It
 * exposes the ladder node, the reward start and box-open placeholders, a big-win reward setter
 * taking a ladder level model, and an awaitable big-win display.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Hammer.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.RoundSummary.Views
{
    internal interface IHammerLadderRewardSummaryView : IRoundSummaryPartialView, IFlyRewardPointsContainer
    {
        ContainerNode LadderNode { get; }

        AbstractNode GetRewardStartPlaceholder();

        //Animators
        ContainerNode GetBoxOpenPlaceholder();

        Task ShowBigWinAsync();

        //Setters
        void SetBigWinReward(HammerMinigameLadderLevelModel reward);
    }
}
