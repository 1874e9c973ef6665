/*
 * Summary milestones container contract. It has announce and additional-reward announce
 * placeholders. A reward placeholder is chosen from the total reward amount and an index. The tier
 * view can be replaced with another partial summary view. The animator's summary reward flights
 * receive this container.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HorseRace.RoundSummary.Views
{
    interface IHorseRaceSummaryMilestonesContainerView : IRoundSummaryPartialView
    {
        ContainerNode AnnouncePlaceholder { get; }
        ContainerNode AnnounceAdditionalRewardPlaceholder { get; }
        /// <summary>
        /// Both the total reward amount and the placeholder index are needed to select a
        /// placeholder.
        /// </summary>
        ContainerNode GetRewardPlaceholder(int rewardsTotalAmount, int rewardPlaceholderIndex);
        void ReplaceTierView(IRoundSummaryPartialView view);
    }
}
